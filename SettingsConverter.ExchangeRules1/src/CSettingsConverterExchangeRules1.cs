/*
 * Converts a disclaimer rules file of the older settings format into the newer engine settings.
 * Proceed loads the old file and converts its advanced and sent-items settings. It then turns each
 * disclaimer rule into a rule with recipient and sender filters and one message-composition
 * action, built from the rule's plain-text and HTML template files. Each rule is converted on its
 * own: a failure is logged and traced as an error for that rule name, and the remaining rules are
 * still converted. CanConvert reports whether the file exists and loads without throwing.
 */
using C2Common.LogFile;
using ER.Shared.Common;
using ER.Shared.Placeholders;
using ER.Shared.Settings;
using ER.Shared.Settings.Disclaimers;
using ER.Shared.Settings.Filters;
using ExchangeRulesLib;
using Legacy.Version29.SentItemsUpdate;
using ER.Shared.Settings.Actions;
using SettingsConverter.Common;
using SettingsConverter.ExchangeRules1.Extensions;
using System;
using System.IO;
using System.Text;

namespace SettingsConverter.ExchangeRules1
{
	public class CSettingsConverterExchangeRules1 : CSettingsConverter
	{
		/// <summary>
		/// Directory of the data file, set by Proceed before any rule is converted; template
		/// lookups fall back to its Templates subfolder.
		/// </summary>
		private string m_strSettingsDirPath;

		public CSettingsConverterExchangeRules1()
			: base(new CAssemblyResolver())
		{

		}

		public override CConversionResult Proceed(string strDatFilePath, CConversionTrace trace, IC2LogFile2 log)
		{
			log.LogInfoMessage("Proceeding ER 1 conversion");

			m_strSettingsDirPath = Path.GetDirectoryName(strDatFilePath);

			var oldSettings = new ExchangeRulesLib.CSettings() { ConfigFilePath = strDatFilePath };
			oldSettings.Load();

			var newSettings = new SettingsConverter.Common.CSettings();

			// Both conversions are extension methods that return null when the old section is
			// null, and the result carries those values unchanged.
			var newAdvancedSettings = oldSettings.AdvancedSettings.Convert();
			var newSentItemsUpdateSettings = oldSettings.SentItemsUpdate.Convert();

			foreach(CRuleDescDisclaimer oldRule in oldSettings.RulesContainer)
			{				
				try
				{
					// Anything thrown while converting, including a missing template file or an
					// unsupported filter type, lands in the catch below, so that rule is left out
					// of the new settings.
					newSettings.Rules.Add(ConvertRule(oldRule));
					trace.Add(new CConversionTraceItem(oldRule.Name, null, EnumConversionResultState.Success));
				}
				catch (Exception ex)
				{
					trace.Add(new CConversionTraceItem(oldRule.Name, ex.Message, EnumConversionResultState.Error));
					log.LogException(ex);
				}
			}

			var result = new CConversionResult();
			result.EngineSettings = newSettings;
			result.SentItemsUpdaterSettings = newSentItemsUpdateSettings;
			result.AdvancedSettings = newAdvancedSettings;
			
			log.LogInfoMessage("Finished ER 1 conversion");
			return result;
		}

		private Settings.RuleDesc ConvertRule(CRuleDescDisclaimer rule)
		{
			var newRule = new Settings.RuleDesc();
			newRule.Name = rule.Name;
			newRule.Active = rule.Active;
			newRule.Description = rule.Description;
			// The old flag says whether later rules still run and the new one says the opposite,
			// so it is negated.
			newRule.ProcessingOptions.StopIfApplied = !rule.ContinueProcessingAfterMe;

			ConvertFilters(rule, newRule);

			newRule.Actions.Add(CreateInsertDisclaimerActionFromOldRule(rule));

			return newRule;
		}

		/// <summary>
		/// Each of the four lists becomes one filter group whose entries are separated by FilterOr;
		/// for example, three accepted recipients give entry, Or, entry, Or, entry. Accepted lists
		/// go to conditions and excluded lists to exceptions, recipients before senders. An empty
		/// list adds no group, and Conditions or Exceptions is set only when it holds at least one
		/// group.
		/// </summary>
		private void ConvertFilters(CRuleDescDisclaimer rule, Settings.RuleDesc newRule)
		{
			FilterCollection conditions = new FilterCollection();
			FilterCollection exceptions = new FilterCollection();

			FilterCollection includedCondRecipients = new FilterCollection();
			foreach (var entry in rule.AcceptedRecipients)
			{
				if (includedCondRecipients.Count > 0)
				{
					includedCondRecipients.Add(new FilterOr());
				}

				includedCondRecipients.Add(entry.Convert(EnumPersonType.Recipient));
			}

			if (includedCondRecipients.Count > 0)
				conditions.Add(includedCondRecipients);

			FilterCollection excludedCondRecipients = new FilterCollection();

			foreach (var entry in rule.ExcludedRecipients)
			{
				if (excludedCondRecipients.Count > 0)
				{
					excludedCondRecipients.Add(new FilterOr());
				}

				excludedCondRecipients.Add(entry.Convert(EnumPersonType.Recipient));
			}

			if (excludedCondRecipients.Count > 0)
				exceptions.Add(excludedCondRecipients);

			FilterCollection includedCondSenders = new FilterCollection();
			foreach (var entry in rule.AcceptedSenders)
			{
				if (includedCondSenders.Count > 0)
				{
					includedCondSenders.Add(new FilterOr());
				}

				includedCondSenders.Add(entry.Convert(EnumPersonType.Sender));
			}

			if (includedCondSenders.Count > 0)
				conditions.Add(includedCondSenders);

			FilterCollection excludedCondSenders = new FilterCollection();

			foreach (var entry in rule.ExcludedSenders)
			{
				if (excludedCondSenders.Count > 0)
				{
					excludedCondSenders.Add(new FilterOr());
				}

				excludedCondSenders.Add(entry.Convert(EnumPersonType.Sender));
			}

			if (excludedCondSenders.Count > 0)
				exceptions.Add(excludedCondSenders);

			if (conditions.Count > 0)
				newRule.Conditions = conditions;

			if (exceptions.Count > 0)
				newRule.Exceptions = exceptions;
		}

		private IRuleActionDesc CreateInsertDisclaimerActionFromOldRule(CRuleDescDisclaimer rule)
		{
			var action = new ActionApplyMessageComposition();
			string strTemplatePurePath = rule.PureTextDisclaimerTemplatePath;

			// If the stored path does not exist, only its file name is kept and looked up under
			// Templates in the settings directory; if that file is missing too, ReadAllText throws
			// and the rule fails.
			if (!System.IO.File.Exists(strTemplatePurePath))
			{
				var strTempFile = Path.GetFileName(strTemplatePurePath);
				strTemplatePurePath = System.IO.Path.Combine(m_strSettingsDirPath, System.IO.Path.Combine("Templates", strTempFile));
			}

			var strPureText = System.IO.File.ReadAllText(strTemplatePurePath);



			string strTemplateHtmlPath = rule.HtmlDisclaimerTemplatePath;
			if (!System.IO.File.Exists(strTemplateHtmlPath))
			{
				var strTempFile = Path.GetFileName(strTemplateHtmlPath);
				strTemplateHtmlPath = System.IO.Path.Combine(m_strSettingsDirPath, System.IO.Path.Combine("Templates", strTempFile));
			}

			var strHtml = System.IO.File.ReadAllText(strTemplateHtmlPath);
			
			// The top region of each format and the HTML left and right regions are hidden; the
			// templates go into the bottom regions.
			action.CompositionLayout.PureText.Top.Visible = false;
			action.CompositionLayout.Rtf.Top.Visible = false;
			action.CompositionLayout.Html.Top.Visible = false;
			action.CompositionLayout.Html.Left.Visible = false;
			action.CompositionLayout.Html.Right.Visible = false;

			// One converter serves all three formats, and each Proceed call adds placeholders to
			// the collection passed in for that format.
			var placeholdersConverter = new CPlaceholdersConverter();

			action.CompositionLayout.PureText.Bottom.Content = placeholdersConverter.Proceed(strPureText, action.CompositionLayout.PureText.Placeholders);
			action.CompositionLayout.Html.Bottom.Content = placeholdersConverter.Proceed(strHtml, action.CompositionLayout.Html.Placeholders);

			// RTF is generated from the converted plain-text template, not the HTML one, so its
			// tags' braces are escaped as RTF text; the placeholders are those of the plain text.
			var rtf = CRtfConversionHelper.RtfFromPureText(action.CompositionLayout.PureText.Bottom.Content);
			placeholdersConverter.Proceed(strPureText, action.CompositionLayout.Rtf.Placeholders);
			action.CompositionLayout.Rtf.Bottom.Content = rtf;

			return action;
		}

		public override bool CanConvert(string strDataFilePath)
		{
			try
			{
				// Any exception raised while loading is caught below and reported as false.
				if (!File.Exists(strDataFilePath)) return false;
				var data = new ExchangeRulesLib.CSettings() { ConfigFilePath = strDataFilePath };
				
				data.Load();
				
				return true;
				
			}
			catch(Exception)
			{
			}
			return false;
		}
	}
}
