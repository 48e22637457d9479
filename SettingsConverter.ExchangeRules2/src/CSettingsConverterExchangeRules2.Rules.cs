/*
 * Turns one second-generation rule into a current-format RuleDesc. ConvertRule copies the plain
 * fields and stop options. It maps conditions and exceptions through ConvertConditions and
 * ConvertCondition, and each action through ConvertDisclaimer. ConvertDisclaimer rewrites the
 * HTML, plain-text and RTF templates section by section, replacing each stored placeholder with
 * the tag of its converted counterpart, which ConvertPlaceholder adds to that format's layout.
 * HTML images are read from disk into the layout as well.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using C2TextProcessingEx;
using ER.Shared.Placeholders;
using ER.Shared.Placeholders.Utils;
using ER.Shared.Settings.Actions;
using ER.Shared.Settings.Conditions;
using ER.Shared.Settings.Conditions.UserFilters;
using ER.Shared.Settings.Disclaimers;
using ER.Shared.Settings.Filters;
using ER.Shared.Settings.Phrases;
using SettingsConverter.Common.Extensions;
using SettingsConverter.ExchangeRules1.Extensions;
using Shared = ER.Shared.Settings;

namespace SettingsConverter.ExchangeRules2
{
    /// <summary>
    /// A second-generation rule in the current format: its conditions and exceptions as filters,
    /// its disclaimer as a message composition whose contents name their placeholders by tag.
    /// What the current format cannot hold throws, and the rule is reported as failed.
    /// </summary>
    public partial class CSettingsConverterExchangeRules2
    {
        /// <summary>
        /// Matches "{C2Field/…}", "{C2RTOpen/…}" or "{C2RTClose/…}" in any letter case, capturing
        /// the text after the slash as group blob. The blob may hold only word characters, '/', '+'
        /// and '=', and the lazy match ends at the first closing brace.
        /// </summary>
        private static readonly Regex m_regexPureTextPlaceholder = new Regex(@"\{C2(?:Field|RTOpen|RTClose)/(?<blob>[\w/+=]*?)\}", RegexOptions.IgnoreCase);
        /// <summary>
        /// Matches a whole span element whose id starts with C2Field, C2RTOpen or C2RTClose,
        /// followed later by an alt attribute that supplies the blob. Its inner text is matched
        /// too, up to the first closing span, so the whole element is replaced. Singleline lets
        /// that inner text span lines, and id must come before alt.
        /// </summary>
        private static readonly Regex m_regexHtmlPlaceholder = new Regex(@"<span[^<>]*?id=[""']?C2(?:Field|RTOpen|RTClose)[^<>]*?alt=[""']?(?<blob>[^'""\s>]*)[^<>]*>.*?</span>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        /// <summary>
        /// The lookbehind and lookahead keep src= and the quotes out of the match. For
        /// src="Images\logo.png" the value is just Images\logo.png, and only double-quoted paths
        /// starting with Images\ are taken.
        /// </summary>
        private static readonly Regex m_regexHtmlImage = new Regex(@"(?<=src\s*=\s*"")Images\\[^""]*(?="")", RegexOptions.IgnoreCase);

        /// <summary>
        /// Empty conditions or exceptions come back from ConvertConditions as null.
        /// </summary>
        private Settings.RuleDesc ConvertRule(Shared.CRuleDesc rule)
        {
            Settings.RuleDesc newRule = new Settings.RuleDesc()
            {
                Name = rule.Name,
                Active = rule.Active,
                Description = rule.Description,
                Conditions = ConvertConditions(rule.Conditions),
                Exceptions = ConvertConditions(rule.Exceptions),
                Schedule = rule.Schedule,
            };
            // Only StopProcessingAfterMe is taken from each of the two processing-option sets.
            newRule.ProcessingOptions.StopIfApplied = rule.ProcessingOptionsIfApplied.StopProcessingAfterMe;
            newRule.ProcessingOptions.StopIfSkipped = rule.ProcessingOptionsIfSkipped.StopProcessingAfterMe;

            // The first action that is not an insert-disclaimer throws, so the partly built rule
            // is never returned.
            foreach (Shared.IRuleActionDesc action in rule.Actions)
            {
                CRuleActionInsertDisclaimer disclaimer = action as CRuleActionInsertDisclaimer;
                if (disclaimer == null)
                    throw new NotSupportedException(string.Format("Action '{0}' has no counterpart in the current format", action.DisplayName));

                newRule.Actions.Add(ConvertDisclaimer(disclaimer));
            }
            return newRule;
        }

        /// <summary>
        /// One filter per condition, joined by FilterOr markers where any one condition suffices;
        /// null when there are none.
        /// </summary>
        private static FilterCollection ConvertConditions(Shared.CRuleConditionsContainer conditions)
        {
            // For conditions A, B and C with AndMode false the result is [A, Or, B, Or, C]. With
            // AndMode true it is [A, B, C], with no markers between them.
            FilterCollection result = new FilterCollection();
            foreach (Shared.IRuleConditionDesc condition in conditions)
            {
                if (result.Count > 0 && !conditions.AndMode)
                    result.Add(new FilterOr());

                result.Add(ConvertCondition(condition));
            }
            return result.Count > 0 ? result : null;
        }

        private static Filter ConvertCondition(Shared.IRuleConditionDesc condition)
        {
            // A group is itself a conditions container, so it recurses with its own AndMode. An
            // empty group yields an empty collection rather than null, so it still fills its place
            // in the parent.
            if (condition is Shared.CRuleConditionsGroup)
                return ConvertConditions((Shared.CRuleConditionsGroup)condition) ?? new FilterCollection();

            if (condition is CRuleConditionSenderIs)
                return ConvertUsers(((CRuleConditionSenderIs)condition).Filters, EnumPersonType.Sender);

            if (condition is CRuleConditionRecipientIs)
                return ConvertUsers(((CRuleConditionRecipientIs)condition).Filters, EnumPersonType.Recipient);

            if (condition is CRuleConditionFindKeywords)
                return ConvertKeywords((CRuleConditionFindKeywords)condition);

            throw new NotSupportedException(string.Format("Condition '{0}' has no counterpart in the current format", condition.DisplayName));
        }

        /// <summary>
        /// Any one of the users matches.
        /// </summary>
        private static FilterCollection ConvertUsers(CUserFiltersCollection filters, EnumPersonType personType)
        {
            // Users are always joined by FilterOr, whatever the container's AndMode. For "all
            // users" plus "disabled" as sender, the result is [FilterUser(Sender), Or,
            // FilterUserDisabled(Sender)]. No filters give an empty collection, not null.
            FilterCollection result = new FilterCollection();
            foreach (IUserFilter filter in filters)
            {
                if (result.Count > 0)
                    result.Add(new FilterOr());

                // The filter types needing special handling are tested first. Any other filter
                // goes through its Convert extension with the same person type.
                if (filter is CUserFilterAllUsers)
                    result.Add(new FilterUser(personType));
                else if (filter is CUserFilterDisabledInAD)
                    result.Add(new FilterUserDisabled(personType));
                else if (filter is CUserFilterNotExistingInAD)
                    throw new NotSupportedException("Users not in the directory have no filter in the current format");
                else
                    result.Add(filter.Convert(personType));
            }
            return result;
        }

        /// <summary>
        /// Any one keyword found in the subject matches: each becomes a filter on the Subject
        /// header. The current filters do not search the body.
        /// </summary>
        private static FilterCollection ConvertKeywords(CRuleConditionFindKeywords condition)
        {
            FilterCollection result = new FilterCollection();
            foreach (CKeywordDesc keyword in condition.Conditions)
            {
                // This is a flag test, so a keyword searched in both subject and body still
                // throws.
                if ((keyword.SearchLocation & EnumTextSearchLocation.locationBody) != 0)
                    throw new NotSupportedException(string.Format("Keyword '{0}' is searched in the message body, which the current filters do not search", keyword.Keyword));

                if (result.Count > 0)
                    result.Add(new FilterOr());

                // The header name must equal "Subject", and its value must contain the keyword.
                result.Add(new FilterHeaderNameAndValue("Subject", EnumTextSearchOperator.Equals, keyword.Keyword, EnumTextSearchOperator.Contains));
            }
            return result;
        }

        private static ActionApplyMessageComposition ConvertDisclaimer(CRuleActionInsertDisclaimer disclaimer)
        {
            // The new action's layouts are filled in place, so the method returns the same action
            // whose containers were edited.
            ActionApplyMessageComposition action = new ActionApplyMessageComposition();
            CompositionLayoutsContainer layouts = action.CompositionLayout;
            CDisclaimerOptionsSet options = disclaimer.Options;
            Shared.CDisclaimerTemplatesHtml html = disclaimer.HtmlTemplates;

            // Each position's options serve every format, so options.Top feeds the HTML, text and
            // RTF top sections alike. Each template is converted before ConvertSection runs, so
            // its images and placeholders reach the layout even when the section is hidden.
            ConvertSection(layouts.Html.Top, html.Top.Visible, ConvertHtml(html.Top.TemplateText, layouts.Html, disclaimer.DataDirPath), options.Top, options.IsMultiDisclaimer);
            ConvertSection(layouts.Html.Bottom, html.Bottom.Visible, ConvertHtml(html.Bottom.TemplateText, layouts.Html, disclaimer.DataDirPath), options.Bottom, options.IsMultiDisclaimer);
            ConvertSection(layouts.Html.Left, html.Left.Visible, ConvertHtml(html.Left.TemplateText, layouts.Html, disclaimer.DataDirPath), options.Left, options.IsMultiDisclaimer);
            ConvertSection(layouts.Html.Right, html.Right.Visible, ConvertHtml(html.Right.TemplateText, layouts.Html, disclaimer.DataDirPath), options.Right, options.IsMultiDisclaimer);
            ConvertSection(layouts.PureText.Top, disclaimer.TextTemplates.Top.Visible, ConvertPureText(disclaimer.TextTemplates.Top.ParserReadyTemplateText, layouts.PureText), options.Top, options.IsMultiDisclaimer);
            ConvertSection(layouts.PureText.Bottom, disclaimer.TextTemplates.Bottom.Visible, ConvertPureText(disclaimer.TextTemplates.Bottom.ParserReadyTemplateText, layouts.PureText), options.Bottom, options.IsMultiDisclaimer);
            ConvertSection(layouts.Rtf.Top, disclaimer.RtfTemplates.Top.Visible, ConvertRtf(disclaimer.RtfTemplates.Top.TemplateText, layouts.Rtf), options.Top, options.IsMultiDisclaimer);
            ConvertSection(layouts.Rtf.Bottom, disclaimer.RtfTemplates.Bottom.Visible, ConvertRtf(disclaimer.RtfTemplates.Bottom.TemplateText, layouts.Rtf), options.Bottom, options.IsMultiDisclaimer);
            // Plain text and RTF have only top and bottom templates, so their side sections are
            // switched off.
            layouts.Rtf.Left.Visible = layouts.Rtf.Right.Visible = false;
            layouts.PureText.Left.Visible = layouts.PureText.Right.Visible = false;
            return action;
        }

        private static void ConvertSection(CompositionSection section, bool bVisible, string strContent, CDisclaimerOptionsCommon options, bool bMultiDisclaimer)
        {
            section.Visible = bVisible;
            section.Content = strContent;
            section.Options.DoNotInsertIfAlreadyExists = options.DoNotInsertIfAlreadyExists;
            section.Options.RemoveExistingDisclaimer = options.RemoveExistingDisclaimer;
            // Only bottom options can set this. For top, left and right options the cast gives
            // null, and null never equals insertAfterResponse, so the value is false.
            section.Options.InsertAfterResponse = (options as CDisclaimerOptionsBottom)?.InsertOptions == CDisclaimerOptionsBottom.EnumInsertOption.insertAfterResponse;
            section.Options.IsMultiDisclaimer = bMultiDisclaimer;
        }

        /// <summary>
        /// The tag of the current-format placeholder for a stored (serialized) one, which is added
        /// to the layout's placeholders.
        /// </summary>
        private static string ConvertPlaceholder(string strBlob, CompositionLayout layout)
        {
            // The stored placeholder is rebuilt and then mapped by type name; one without a
            // current counterpart throws here and fails the rule.
            PlaceholderBase placeholder = CPlaceholderHelper.PlaceholderFromBlob(strBlob).Convert();
            new PlaceholdersCollectionEx(layout.Placeholders).Add(placeholder);
            return placeholder.Tag;
        }

        private static string ConvertPureText(string strText, CompositionLayout layout)
        {
            // Null stays null, and text without placeholders comes back unchanged.
            return strText == null ? null : m_regexPureTextPlaceholder.Replace(strText, m => ConvertPlaceholder(m.Groups["blob"].Value, layout));
        }

        /// <summary>
        /// Placeholders are spans holding the stored placeholder in their alt attribute; the images
        /// the template keeps in the disclaimer's Images folder go into the layout.
        /// </summary>
        private static string ConvertHtml(string strHtml, CompositionLayout layout, string strDataDirPath)
        {
            if (strHtml == null)
                return null;

            // The key is the path exactly as written in src, so the HTML keeps its reference
            // unchanged. Backslashes become the platform's separator only to read the file below
            // DataDirPath. A repeated image overwrites its key, and a missing file throws from
            // ReadAllBytes.
            foreach (Match image in m_regexHtmlImage.Matches(strHtml))
            {
                string strImagePath = Path.Combine(strDataDirPath, image.Value.Replace('\\', Path.DirectorySeparatorChar));
                layout.Images[image.Value] = File.ReadAllBytes(strImagePath);
            }
            return m_regexHtmlPlaceholder.Replace(strHtml, m => ConvertPlaceholder(m.Groups["blob"].Value, layout));
        }

        private static string ConvertRtf(string strRtf, CompositionLayout layout)
        {
            // Null and empty RTF are returned as they are.
            if (string.IsNullOrEmpty(strRtf))
                return strRtf;

            CRtfProcessorEx rtf = new CRtfProcessorEx(Encoding.UTF8.GetBytes(strRtf), Encoding.UTF8.CodePage);
            foreach (CRtfPlaceholderEx placeholder in rtf.GetPlaceholders())
            {
                // The stored placeholder comes as hex, two digits a character.
                string strHex = placeholder.GetSerializedData();
                // Each pair of hex digits becomes one character. For example, "4142" has length 4,
                // giving 2 characters, 0x41 and 0x42. An odd trailing digit is dropped by the
                // integer division.
                string strBlob = new string(Enumerable.Range(0, strHex.Length / 2).Select(i => (char)System.Convert.ToByte(strHex.Substring(i * 2, 2), 16)).ToArray());
                // Every placeholder gets its tag first, and ReplacePlaceholders then applies all
                // of them at once before the RTF is read back.
                placeholder.SetPlaceholderValuePureText(ConvertPlaceholder(strBlob, layout));
            }
            rtf.ReplacePlaceholders();
            return rtf.GetRTF();
        }
    }
}
