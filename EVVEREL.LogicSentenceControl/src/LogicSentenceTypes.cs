using ER.Shared.Common;
using EVVEREL.Patterns;
using SolraBex.Common;
using ER.Shared.Settings.Filters;
using C2Common.EnumExtensions;

namespace EVVEREL.LogicSentenceControl
{
    public interface IFilterConverter
    {
        /// <summary>
        /// Converts a filter into a logic sentence item.
        /// </summary>
        LogicSentenceItem ConvertToSentenceItem(Filter filter);
    }

    internal enum EnumInsertDirection
    {
        Above,
        Below,
    }

    /// <summary>
    /// This enumeration defines the operator to be used between each item in the sentence.
    /// </summary>
    public enum LogicOperator
    {
        [EnumDescription("And")]
        And,
        [EnumDescription("Or")]
        Or,
        /// <summary>
        /// Empty description so a row without And/Or maps to None, and FromDescription falls back
        /// to None for unknown text.
        /// </summary>
        [EnumDescription("")]
        None
    }
}
