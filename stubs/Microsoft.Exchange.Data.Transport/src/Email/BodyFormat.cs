// Stand-in for Exchange's Microsoft.Exchange.Data.Transport.Email.BodyFormat (not served by any registry).
namespace Microsoft.Exchange.Data.Transport.Email
{
    /// <summary>The format of a message body.</summary>
    public enum BodyFormat
    {
        None,
        Text,
        Rtf,
        Html
    }
}
