using System;
using System.ServiceModel;

namespace ER.Engine.Common
{
    /// <summary>
    /// A channel to one of the engine's services; the derived caller picks the address.
    /// </summary>
    public class CEngineCallerT<T> : IDisposable where T : class
    {
        private ChannelFactory<T> m_factory;

        public T Service { get; private set; }

        public string Url { get; private set; }

        /// <summary>
        /// Opens a channel to the service at strUrl, dropping one opened before.
        /// </summary>
        protected void Create(string strUrl)
        {
            Reset();
            m_factory = new ChannelFactory<T>(new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue }, new EndpointAddress(strUrl));
            Service = m_factory.CreateChannel();
            Url = strUrl;
        }

        protected void Reset()
        {
            if (m_factory != null)
                m_factory.Abort();
            m_factory = null;
            Service = null;
            Url = null;
        }

        public void Dispose()
        {
            Reset();
        }
    }
}
