// Stand-in for Exchange's Microsoft.Exchange.Data.Transport.Routing.SubmittedMessageEventHandler (not served by any registry).
namespace Microsoft.Exchange.Data.Transport.Routing
{
    /// <summary>Handles the event raised for a submitted message.</summary>
    public delegate void SubmittedMessageEventHandler( SubmittedMessageEventSource source, QueuedMessageEventArgs e );
}
