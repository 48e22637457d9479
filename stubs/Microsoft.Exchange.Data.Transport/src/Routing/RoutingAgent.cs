// Stand-in for Exchange's Microsoft.Exchange.Data.Transport.Routing.RoutingAgent (not served by any registry).
namespace Microsoft.Exchange.Data.Transport.Routing
{
    /// <summary>An agent that the transport service calls as messages are routed.</summary>
    public abstract class RoutingAgent : Agent
    {
        public event SubmittedMessageEventHandler OnSubmittedMessage;

        /// <summary>Invokes the OnSubmittedMessage handlers (host side, stand-in only).</summary>
        public void RaiseSubmittedMessage( SubmittedMessageEventSource source, QueuedMessageEventArgs e )
        {
            SubmittedMessageEventHandler handler = OnSubmittedMessage;
            if ( handler != null )
                handler( source, e );
        }
    }
}
