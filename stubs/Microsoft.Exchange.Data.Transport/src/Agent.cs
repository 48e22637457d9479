// Stand-in for Exchange's Microsoft.Exchange.Data.Transport.Agent (not served by any registry).
namespace Microsoft.Exchange.Data.Transport
{
    /// <summary>The base of every transport agent.</summary>
    public abstract class Agent
    {
        private AgentAsyncContext m_asyncContext;

        /// <summary>
        /// The context handed out by the last GetAgentAsyncContext(), so the host can wait on it;
        /// null until asked (stand-in only).
        /// </summary>
        public AgentAsyncContext AsyncContext { get { return m_asyncContext; } }

        /// <summary>Lets the agent go on with the message after its event handler returns.</summary>
        public AgentAsyncContext GetAgentAsyncContext()
        {
            m_asyncContext = new AgentAsyncContext();
            return m_asyncContext;
        }
    }
}
