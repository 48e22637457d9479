/*
 * Resolves type names read from older binary-serialized settings data to the types that now hold
 * them, for use as a formatter's binder. BindToType runs three stages in order. First, an
 * exact-name table maps names straight to compile-time types. Second, a table rewrites the name
 * into an assembly-qualified string and loads it with Type.GetType. Third, substring checks catch
 * serialized generic lists of three element types. The stages do not stop at the first hit, so a
 * later match replaces an earlier one. Only when all of them leave the result null is the name
 * looked up in the assembly the stream named.
 */
using System.Runtime.Serialization;
using System;

namespace ER.Shared.Settings
{
    public class CSerializationLegacyBinder : SerializationBinder
    {
        /// <summary>
        /// Both arguments come from the stream: typeName is the full type name, and assemblyName is
        /// used only by the final fallback. The result is null when neither the stages nor the
        /// fallback find a type.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            // Stays null until some stage matches; null at the end is what triggers the fallback
            // lookup below.
            Type type = null;

            switch (typeName)
            {
                // This old log-level name, Ifaces.EnumAgentLogLevel and
                // C2Common.EnumC2LogFileLevel all resolve to EnumC2LogFileLevel, so stored levels
                // from any of them are read as values of that one enum.
                case "Common.EnumAgentLogLevel":
                        type = typeof(C2Common.EnumC2LogFileLevel);
                        break;
                case "Common.CSenderDesc":
                        type = typeof(Common.CSenderDesc);
                        break;
                case "Settings.Actions.CDisclaimerTemplatesHtml":
                        type = typeof(CDisclaimerTemplatesHtml);
                        break;
                case "Settings.Actions.CDisclaimerTemplatesRTF":
                        type = typeof(CDisclaimerTemplatesRTF);
                        break;
                case "Settings.Actions.CDisclaimerTemplatesPureText":
                        type = typeof(CDisclaimerTemplatesPureText);
                        break;
                case "Settings.Actions.CDisclaimerTemplateDescHtml":
                        type = typeof(CDisclaimerTemplateDescHtml);
                        break;
                case "Settings.Actions.CDisclaimerTemplateDescRtf":
                        type = typeof(CDisclaimerTemplateDescRtf);
                        break;
                case "Settings.Actions.CDisclaimerTemplateDescText":
                        type = typeof(CDisclaimerTemplateDescText);
                        break;
                case "Settings.Actions.CRuleActionInsertDisclaimer":
                        type = typeof(ER.Shared.Settings.Actions.CRuleActionInsertDisclaimer);
                        break;
                case "Settings.Actions.CDisclaimerOptionsSet":
                        type = typeof(ER.Shared.Settings.Actions.CDisclaimerOptionsSet);
                        break;
                case "Settings.Actions.CDisclaimerOptionsBottom":
                        type = typeof(ER.Shared.Settings.Actions.CDisclaimerOptionsBottom);
                        break;
                case "Settings.Actions.CDisclaimerOptionsCommon":
                        type = typeof(ER.Shared.Settings.Actions.CDisclaimerOptionsCommon);
                        break;
                // Nested types appear with a plus sign between outer and inner name, as in CLR
                // type names, so this maps to the enum nested inside CDisclaimerOptionsBottom.
                case "Settings.Actions.CDisclaimerOptionsBottom+EnumInsertOption":
                        type = typeof(ER.Shared.Settings.Actions.CDisclaimerOptionsBottom.EnumInsertOption);
                        break;
                case "Settings.Phrases.EnumTextSearchLocation":
                        type = typeof(ER.Shared.Settings.Phrases.EnumTextSearchLocation);
                        break;
                // Each user filter class, the IUserFilter interface and the collection map from
                // their old Settings.Conditions.UserFilters path to the same names under
                // ER.Shared.Settings.Conditions.UserFilters.
                case "Settings.Conditions.UserFilters.CUserFilterAdGroup":
                        type = typeof(ER.Shared.Settings.Conditions.UserFilters.CUserFilterAdGroup);
                        break;
                case "Settings.Conditions.UserFilters.CUserFilterAdProperty":
                        type = typeof(ER.Shared.Settings.Conditions.UserFilters.CUserFilterAdProperty);
                        break;
                case "Settings.Conditions.UserFilters.CUserFilterAdUser":
                        type = typeof(ER.Shared.Settings.Conditions.UserFilters.CUserFilterAdUser);
                        break;
                case "Settings.Conditions.UserFilters.CUserFilterOrganizationalUnit":
                        type = typeof(ER.Shared.Settings.Conditions.UserFilters.CUserFilterOrganizationalUnit);
                        break;
                case "Settings.Conditions.UserFilters.CUserFilterInternalUser":
                        type = typeof(ER.Shared.Settings.Conditions.UserFilters.CUserFilterInternalUser);
                        break;
                case "Settings.Conditions.UserFilters.CUserFilterNotExistingInAD":
                        type = typeof(ER.Shared.Settings.Conditions.UserFilters.CUserFilterNotExistingInAD);
                        break;
                case "Settings.Conditions.UserFilters.CUserFilterDisabledInAD":
                        type = typeof(ER.Shared.Settings.Conditions.UserFilters.CUserFilterDisabledInAD);
                        break;
                case "Settings.Conditions.UserFilters.CUserFilterSmtpAddressRecipients":
                        type = typeof(ER.Shared.Settings.Conditions.UserFilters.CUserFilterSmtpAddressRecipients);
                        break;
                case "Settings.Conditions.UserFilters.CUserFilterExternalUser":
                        type = typeof(ER.Shared.Settings.Conditions.UserFilters.CUserFilterExternalUser);
                        break;
                case "Settings.Conditions.UserFilters.CUserFilterSmtpAddress":
                        type = typeof(ER.Shared.Settings.Conditions.UserFilters.CUserFilterSmtpAddress);
                        break;
                case "Settings.Conditions.UserFilters.IUserFilter":
                        type = typeof(ER.Shared.Settings.Conditions.UserFilters.IUserFilter);
                        break;
                case "Settings.Conditions.UserFilters.CUserFiltersCollection":
                        type = typeof(ER.Shared.Settings.Conditions.UserFilters.CUserFiltersCollection);
                        break;

                case "Settings.Phrases.CKeywordDesc":
                        type = typeof(ER.Shared.Settings.Phrases.CKeywordDesc);
                        break;
                
                case "Settings.Phrases.CKeywordDescContainer":
                        type = typeof(ER.Shared.Settings.Phrases.CKeywordDescContainer);
                        break;
                
                case "Settings.Conditions.CRuleConditionSenderIs":
                        type = typeof(ER.Shared.Settings.Conditions.CRuleConditionSenderIs);
                        break;
                case "Settings.Conditions.CRuleConditionRecipientIs":
                        type = typeof(ER.Shared.Settings.Conditions.CRuleConditionRecipientIs);
                        break;
                case "Settings.Conditions.CRuleConditionFindKeywords":
                        type = typeof(ER.Shared.Settings.Conditions.CRuleConditionFindKeywords);
                        break;

                // Names directly under the old Settings prefix map to types of this namespace,
                // referenced without qualification.
                case "Settings.IRuleActionDesc":
                        type = typeof(IRuleActionDesc);
                        break;
                case "Settings.IRuleConditionDesc":
                        type = typeof(IRuleConditionDesc);
                        break;
                case "Settings.CRuleDescContainer":
                        type = typeof(CRuleDescContainer);
                        break;
                case "Settings.CRuleDesc":
                        type = typeof(CRuleDesc);
                        break;
                case "Settings.CRuleProcessingOptions":
                        type = typeof(CRuleProcessingOptions);
                        break;
                case "Settings.CRuleActionsContainer":
                        type = typeof(CRuleActionsContainer);
                        break;

                case "Settings.CRuleDateRangesList":
                        type = typeof(CRuleDateRangesList);
                        break;
                case "Settings.CRuleDateRange":
                        type = typeof(CRuleDateRange);
                        break;
                case "Settings.CRuleConditionsContainer":
                        type = typeof(CRuleConditionsContainer);
                        break;


                case "Settings.CSettingsSentItemsUpdater":
                        type = typeof(CSettingsSentItemsUpdater);
                        break;

                // Names under the old Ifaces prefix resolve to types in the Common namespace.
                case "Ifaces.EnumMailFormat":
                        type = typeof(Common.EnumMailFormat);
                        break;
                case "Ifaces.EnumMessageType":
                        type = typeof(Common.EnumMessageType);
                        break;
                case "Ifaces.EnumRecipientType":
                        type = typeof(Common.EnumRecipientType);
                        break;
                case "Ifaces.IRecipientDesc":
                        type = typeof(Common.IRecipientDesc);
                        break;
                case "Ifaces.IEmailPerson":
                        type = typeof(Common.IEmailPerson);
                        break;
                case "Common.CAddressVector":
                        type = typeof(Common.CAddressVector);
                        break;
                case "Common.CStringSet":
                        type = typeof(Common.CStringSet);
                        break;
                case "Common.CRecipientDesc":
                        type = typeof(Common.CRecipientDesc);
                        break;
                case "Common.CRecipientDescList":
                        type = typeof(Common.CRecipientDescList);
                        break;

                // Only the distinguished-name type is mapped here; the other AD names are
                // rewritten in the next switch.
                case "AD.ADDistinguishedName":
                        type = typeof(AD.ADDistinguishedName);
                        break;

                case "Ifaces.EnumAgentLogLevel":
                        type = typeof(C2Common.EnumC2LogFileLevel);
                        break;
                case "C2Common.EnumC2LogFileLevel":
                    type = typeof(C2Common.EnumC2LogFileLevel);
                    break;

            }

            // Runs even after the first switch matched; its case names do not overlap with the
            // first table, so at most one of the two switches assigns the result.
            switch(typeName)
            {
                // These names keep their old namespace path but are looked up in one fixed
                // assembly; for example Settings.CRulesGroup becomes that name, a comma and the
                // assembly name. Type.GetType with one argument returns null instead of throwing
                // when the assembly or type is missing, which leaves the result to the fallback.
                case "Settings.CSettings":
                case "Settings.CRulesGroupContainer":
                case "Settings.CSettingsAdvanced":
                case "Settings.CSettingsLogFile":
                case "Settings.CRulesGroup":
                case "Settings.Conditions.CRuleConditionMessageDirection":
                case "Settings.Actions.CRuleActionAutoRespond":
                case "Settings.Actions.CSenderDescOriginalRecipient":
                case "Settings.Actions.CRuleActionAutoRespond+CAttachmentsSettings":
                case "Settings.Actions.CRuleActionAutoRespond+CAttachmentsSettings+EnumAttachmentsFilesSource":
                case "Settings.Actions.CRuleActionAutoRespond+CRuleActionAutoRespondOptions":
                case "Settings.Actions.CRuleActionAutoRespond+EnumTimeUnitType":
                case "Settings.Actions.CFilePathsList":
                case "Settings.Actions.CRecipientDescOriginalSender":
                    type = Type.GetType(
                        string.Format("{0}, {1}", typeName, "CalneLia.ER.Settings")
                    );
                    break;
                // This nested enum maps to a top-level enum of another name in the
                // ER.Shared.RulesProcessor assembly, so the whole name is replaced rather than
                // prefixed.
                case "Settings.Actions.CRuleActionAutoRespond+EnumOriginalMessageAction":
                    type = Type.GetType(
                        string.Format("{0}, {1}", "ER.Shared.RulesProcessor.EnumOriginalMessageAction", "ER.Shared.RulesProcessor")
                    );
                    break;
                // Each name gets the ER.Shared. prefix and the ER.Shared.AD assembly; for example
                // AD.ADCache is loaded as "ER.Shared.AD.ADCache, ER.Shared.AD". A failed load
                // returns null and falls through to the fallback.
                case "AD.ADPropertyCompareCriteria":
                case  "AD.ADPropertyCompareCriterion":
                case  "AD.EnumComparsionType":
                case  "AD.ADCache":
                case  "AD.ADGroup":
                case  "AD.ADPropertyName":
                case  "AD.ADPropertyNamesContainer":
                case  "AD.ADQueryResultset":
                case  "AD.ADQueryResultsetConverter":
                case  "AD.ADValueBinary":
                case  "AD.ADValueInteger":
                case  "AD.ADValueString":
                case  "AD.UserAdAdata":
                case  "AD.UserAdGroup":
                case  "AD.IADLogFile":
                case  "AD.IADValue":
                case  "AD.IADValueInteger":
                case  "AD.EnumADPropertyType":
                    // The directory types now live in namespace ER.Shared.AD.
                    type = Type.GetType(
                        string.Format("ER.Shared.{0}, {1}", typeName, "ER.Shared.AD")
                    );
                    break;
            }

            // A serialized generic List name embeds its element type's name, followed by assembly
            // details, inside double brackets, so a substring test matches whatever those details
            // are. These three checks run unconditionally and overwrite any earlier result.
            // Example: a name starting with List`1[[Settings.IRuleActionDesc and any assembly text
            // after it resolves to List<IRuleActionDesc>.
            if (typeName.IndexOf("System.Collections.Generic.List`1[[Settings.IRuleActionDesc") != -1)
            {
                type = typeof(System.Collections.Generic.List<IRuleActionDesc>);
            }

            if (typeName.IndexOf("System.Collections.Generic.List`1[[Settings.IRuleConditionDesc") != -1)
            {
                type = typeof(System.Collections.Generic.List<IRuleConditionDesc>);
            }
            
            if (typeName.IndexOf("System.Collections.Generic.List`1[[Settings.CRuleDateRange") != -1)
            {
                type = typeof(System.Collections.Generic.List<CRuleDateRange>);
            }
            

            // Fallback joins the name with the stream's own assembly name; for example name X and
            // assembly A give "X, A". If that cannot be loaded the result stays null.
            if (type == null)
            {
                type = Type.GetType(
                    String.Format("{0}, {1}", typeName, assemblyName)
                );
            }

            // A null result is handed back to the formatter unchanged.
            return type;

        }

    }
}
