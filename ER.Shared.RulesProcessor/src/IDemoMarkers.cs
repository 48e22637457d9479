/*
 * Exposes a boolean flag and three marker strings, one each for HTML, RTF and plain-text bodies.
 */
namespace ER.Shared.RulesProcessor
{
    public interface IDemoMarkers
    {
        bool AddMarkers
        {
            get;
        }

        string HtmlMarker
        {
            get;
        }

        string RtfMarker
        {
            get;
        }

        string PlainTextMarker
        {
            get;
        }
    }
}
