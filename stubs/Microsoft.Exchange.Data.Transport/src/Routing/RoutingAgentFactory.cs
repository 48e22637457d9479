// Stand-in for Exchange's Microsoft.Exchange.Data.Transport.Routing.RoutingAgentFactory (not served by any registry).
namespace Microsoft.Exchange.Data.Transport.Routing
{
    /// <summary>Makes the routing agent that the transport service runs.</summary>
    public abstract class RoutingAgentFactory
    {
        public abstract RoutingAgent CreateAgent( SmtpServer server );
    }
}
