using System;
using System.Collections.Generic;
using System.Linq;

namespace ER.Shared.Common
{
    /// <summary>
    /// A service the rules processor keeps between messages (counters, scheduler, finders...).
    /// </summary>
    public interface IService
    {
        void Create(IServicesContainer parentContainer);

        void Reset();

        bool KillAfterSettingsChange { get; }
    }

    /// <summary>
    /// The product settings the services read.
    /// </summary>
    public interface IServiceCommonConfig : IService
    {
        string ProductName { get; }
    }

    public interface IServicesContainer
    {
        /// <summary>
        /// The service of type T (a class or an interface it implements), or null when there is none.
        /// </summary>
        T FindService<T>() where T : class;

        /// <summary>
        /// The service of type T, created and added when there is none yet.
        /// </summary>
        T GetService<T>() where T : class, IService, new();

        void AddService(IService service);
    }

    /// <summary>
    /// Holds one instance of each service; a service is created with this container as its parent.
    /// </summary>
    public class CServicesContainer : IServicesContainer
    {
        private readonly List<IService> m_services = new List<IService>();

        public T FindService<T>() where T : class
        {
            lock (m_services)
            {
                return m_services.OfType<T>().FirstOrDefault();
            }
        }

        public T GetService<T>() where T : class, IService, new()
        {
            lock (m_services)
            {
                T service = FindService<T>();
                if (service == null)
                {
                    service = new T();
                    AddService(service);
                }
                return service;
            }
        }

        public void AddService(IService service)
        {
            lock (m_services)
            {
                service.Create(this);
                m_services.Add(service);
            }
        }
    }
}
