/*
 * Lists the case conversions a textual placeholder value can take, each with Description text for
 * display; DoNotChange, the zero value, leaves text unchanged.
 */
using System.ComponentModel;

namespace ER.Shared.Placeholders
{
    public enum EnumTextualPlaceholderFormatting
    {
        [Description("Do not change")]
        DoNotChange,
        [Description("Sentence case")]
        SentenceCase,
        [Description("Lower case")]
        LowerCase,
        [Description("Upper case")]
        UpperCase,
        [Description("Capitalize each word")]
        CapitializeEachWord,
        [Description("Toggle case")]
        ToggleCase
    }
}
