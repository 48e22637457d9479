using System.Collections.Generic;

namespace ER.Shared.Html
{
    /// <summary>
    /// A piece of an HTML or text document; Value is its source text.
    /// </summary>
    public interface ITextFragment
    {
        string Value { get; }
    }

    /// <summary>
    /// An ordered list of fragments; their Values joined give the document back.
    /// </summary>
    public class CTextFragmentsList : List<ITextFragment>
    {
    }
}
