// Stand-in for Exchange's Microsoft.Exchange.Data.Transport.Routing.QueuedMessageEventSource (not served by any registry).
namespace Microsoft.Exchange.Data.Transport.Routing
{
    /// <summary>The source of a routing event raised for a queued message.</summary>
    public class QueuedMessageEventSource
    {
    }
}
