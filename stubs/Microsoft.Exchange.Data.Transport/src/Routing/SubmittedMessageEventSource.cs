// Stand-in for Exchange's Microsoft.Exchange.Data.Transport.Routing.SubmittedMessageEventSource (not served by any registry).
namespace Microsoft.Exchange.Data.Transport.Routing
{
    /// <summary>The source of the event raised for a submitted message.</summary>
    public class SubmittedMessageEventSource : QueuedMessageEventSource
    {
        public SubmittedMessageEventSource( MailItem mailItem )
            : base( mailItem )
        {
        }
    }
}
