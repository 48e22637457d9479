/*
 * Pairs an opening placeholder, given at construction, with a closing one set later, and carries
 * an IsEmpty flag kept by callers.
 */
using C2TextProcessingEx;

namespace ER.Shared.RulesProcessor.RTF
{
    public class CRtfPlaceholderRange
    {
        public CRtfPlaceholderRange(CRtfPlaceholderEx openingPlaceholder)
        {
            OpeningPlaceholder = openingPlaceholder;
        }

        public CRtfPlaceholderEx OpeningPlaceholder { get; set; }

        public CRtfPlaceholderEx ClosingPlaceholder { get; set; }

        public bool IsEmpty { get; set; }
    }
}
