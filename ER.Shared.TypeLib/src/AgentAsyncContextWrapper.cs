/*
 * Exposes an Exchange transport agent's async context through IAgentAsyncContextWrapper,
 * forwarding Complete and Resume to it.
 */
using ER.Shared.ExchangeServerProvider.Interfaces;
using Microsoft.Exchange.Data.Transport;

namespace ER.Shared.TypeLib
{
  public class AgentAsyncContextWrapper : IAgentAsyncContextWrapper
  {
    private AgentAsyncContext m_asyncAgentContext;

    public AgentAsyncContextWrapper(AgentAsyncContext asyncAgentContext)
    {
      m_asyncAgentContext = asyncAgentContext;
    }

    public void Complete()
    {
      // A null context, accepted by the constructor, turns Complete and Resume into no-ops.
      if (m_asyncAgentContext != null)
      {
        m_asyncAgentContext.Complete();
      }
    }

    public void Resume()
    {
      if (m_asyncAgentContext != null)
      {
        m_asyncAgentContext.Resume();
      }
    }
  }
}
