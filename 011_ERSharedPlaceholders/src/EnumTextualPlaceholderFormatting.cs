using System.ComponentModel;
using ER.Shared;

namespace ER.Shared.Placeholders
{
    /// <summary>
    /// Stored as numbers in saved settings. Do not reorder members or insert new ones before
    /// existing ones.
    /// </summary>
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

        [Description("Capitialize each word")]
        CapitializeEachWord,

        [Description("Toggle case")]
        ToggleCase,
    }
}
