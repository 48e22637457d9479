// Stand-in for Exchange's Microsoft.Exchange.Data.Transport.AgentAsyncContext (not served by any registry).
using System.Threading;

namespace Microsoft.Exchange.Data.Transport
{
    /// <summary>
    /// Handed out for a message that an agent goes on processing after its event handler returned:
    /// Complete() tells the host that the agent is done with the message, Resume() brings the
    /// agent back under the host.
    /// </summary>
    public class AgentAsyncContext
    {
        private readonly ManualResetEvent m_completed = new ManualResetEvent( false );

        /// <summary>Signalled once the agent has called Complete(); the host waits on it.</summary>
        public WaitHandle Completed { get { return m_completed; } }

        public bool IsResumed { get; private set; }

        public void Complete()
        {
            m_completed.Set();
        }

        public void Resume()
        {
            IsResumed = true;
        }
    }
}
