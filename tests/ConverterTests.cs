/*
 * Builds first- and second-generation settings in memory and writes them to disk the way those
 * generations stored them. It then runs the matching converter's CanConvert and Proceed and checks
 * the current-format rules, composition layouts and security settings that come out. Shared
 * helpers build rules, user-filter conditions and keyword conditions. StoreSecondGeneration lays
 * out the settings folder the second-generation converter reads, optionally with access rights
 * beside it. Several tests confirm that one converter refuses the other's input, and a
 * CConversionTrace collects per-item results whose errors and warnings the tests inspect.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using C2Common;
using C2Common.LogFile;
using ER.Shared.AD;
using ER.Shared.Common;
using ER.Shared.Placeholders;
using ER.Shared.Placeholders.Utils;
using ER.Shared.Settings;
using ER.Shared.Settings.Actions;
using ER.Shared.Settings.Conditions;
using ER.Shared.Settings.Conditions.UserFilters;
using ER.Shared.Settings.Filters;
using ER.Shared.Settings.Phrases;
using ER.Shared.Settings.Scheduler;
using ExchangeRulesLib;
using SettingsConverter.Common;
using SettingsConverter.ExchangeRules1;
using SettingsConverter.ExchangeRules2;
using Xunit;
using server = ER.Settings.Server.Lib;

namespace Backend.Tests
{
    // J14 and J15: older settings made here, converted through the converters' public calls.
    public class ConverterTests
    {
        /// <summary>
        /// This is one debug-level log file in the temp folder, shared by every Proceed call in the
        /// class.
        /// </summary>
        private static readonly IC2LogFile2 Log = new CC2LogFile(Path.Combine(Path.GetTempPath(), "converter-tests.log"), EnumC2LogFileLevel.Debug);

        internal static string NewFolder()
        {
            // A randomly named folder under temp keeps one test's files apart from another's.
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        }

        /// <summary>
        /// Converted conditions and exceptions are expected to be FilterCollection instances. The
        /// cast throws InvalidCastException otherwise, which fails the test at that point.
        /// </summary>
        private static Filter[] Items(Filter filter)
        {
            return ((FilterCollection)filter).ToArray();
        }

        [Fact]
        public void FirstGenerationSettingsConvertToCurrentRules()
        {
            string strFolder = NewFolder();
            Directory.CreateDirectory(Path.Combine(strFolder, "Templates"));
            // Template files use square brackets around placeholder names. The assertions below
            // expect braces after conversion, so "[City]" becomes "{City}".
            File.WriteAllText(Path.Combine(strFolder, "Templates", "sales.txt"), "Regards,\n[First name] [Last name], [City]");
            File.WriteAllText(Path.Combine(strFolder, "Templates", "sales.htm"), "<p>[First name] [Last name] from [City]</p>");

            CRuleDescDisclaimer rule = new CRuleDescDisclaimer("Sales", true) { Description = "Sales footer", ContinueProcessingAfterMe = false };
            // Stored where the settings were made; the converter finds them in Templates beside the file.
            rule.PureTextDisclaimerTemplatePath = "/old/place/sales.txt";
            rule.HtmlDisclaimerTemplatePath = "/old/place/sales.htm";
            // The group goes into AcceptedSenders and the external-user filter into
            // AcceptedRecipients. After conversion, Conditions[0] holds the recipient filter and
            // Conditions[1] the sender filter, so the test pins that order.
            rule.AcceptedSenders.Add(new CUserFilterAdGroup("CN=Sales,OU=Groups,DC=example,DC=com"));
            rule.AcceptedRecipients.Add(new CUserFilterExternalUser());
            rule.ExcludedRecipients.Add(new CUserFilterSmtpAddress("boss@other.test", false));
            CSettingsContainer settings = new CSettingsContainer();
            settings.RulesContainer.Add(rule);
            settings.AdvancedSettings.SplitMessages = true;
            settings.SentItemsUpdate.Activated = true;
            string strFile = Path.Combine(strFolder, "ExchangeRules.config");
            // The first-generation file is the whole container binary-serialized as
            // ExchangeRules.config. The first converter must accept it and the second must refuse
            // it.
            using (FileStream file = File.Create(strFile))
            {
                new BinaryFormatter().Serialize(file, settings);
            }

            CSettingsConverterExchangeRules1 converter = new CSettingsConverterExchangeRules1();
            Assert.True(converter.CanConvert(strFile));
            Assert.False(new CSettingsConverterExchangeRules2().CanConvert(strFile));
            CConversionTrace trace = new CConversionTrace();
            CConversionResult result = converter.Proceed(strFile, trace, Log);

            // A clean run leaves no error items in the trace.
            Assert.False(trace.ErrorsOccured);
            Assert.True(result.AdvancedSettings.SplitMessages);
            Assert.True(result.SentItemsUpdaterSettings.ServiceActive);
            Settings.RuleDesc converted = result.EngineSettings.Rules.Single();
            Assert.Equal("Sales footer", converted.Description);
            // ContinueProcessingAfterMe = false comes out as StopIfApplied = true.
            Assert.True(converted.ProcessingOptions.StopIfApplied);
            FilterUserExternal recipient = (FilterUserExternal)Items(converted.Conditions[0]).Single();
            FilterUserIsMemberOfGroup sender = (FilterUserIsMemberOfGroup)Items(converted.Conditions[1]).Single();
            // The excluded recipient becomes the rule's first exception and keeps its single
            // address.
            FilterUserSmtpAddress excepted = (FilterUserSmtpAddress)Items(converted.Exceptions[0]).Single();
            Assert.Equal(EnumPersonType.Recipient, recipient.PersonType);
            Assert.Equal(EnumPersonType.Sender, sender.PersonType);
            Assert.Equal("CN=Sales,OU=Groups,DC=example,DC=com", sender.DistinguishedName.Value);
            Assert.Equal(EnumPersonType.Recipient, excepted.PersonType);
            Assert.Equal(new[] { "boss@other.test" }, excepted.Addresses);

            var layouts = ((ActionApplyMessageComposition)converted.Actions.Single()).CompositionLayout;
            // Plain text and HTML keep their text with the bracketed names turned into braced
            // tags.
            Assert.Equal("Regards,\n{First name} {Last name}, {City}", layouts.PureText.Bottom.Content);
            Assert.Equal("<p>{First name} {Last name} from {City}</p>", layouts.Html.Bottom.Content);
            // Braces are control characters in RTF, so the tags appear escaped with backslashes.
            // The next check pins a fixed info group that the converter writes into the RTF.
            Assert.Contains(@"\{First name\} \{Last name\}", layouts.Rtf.Bottom.Content);
            Assert.Contains(@"{\*\txInfo{\txVer 26.0.730.500}}}", layouts.Rtf.Bottom.Content);
            // Only bottom templates were given, so the top section is hidden.
            Assert.False(layouts.Html.Top.Visible);
            foreach (var layout in new[] { layouts.PureText, layouts.Html, layouts.Rtf })
            {
                // Every format's placeholder list holds sender-property placeholders in the order
                // their tags appear in the text.
                Assert.Equal(new[] { "First name", "Last name", "City" }, layout.Placeholders.Cast<PlaceholderSenderProperty>().Select(p => p.PropertyName));
            }
        }

        /// <summary>
        /// Encodes a placeholder to the text form that second-generation templates embed after
        /// "C2Field/".
        /// </summary>
        private static string Blob(IPlaceholderDesc placeholder)
        {
            return CPlaceholderHelper.PlaceholderToBlob(placeholder);
        }

        // A second-generation settings folder: Rules\ExchangeRules.dat as 006 stores it, and the
        // settings server's access rights beside the Rules folder.
        internal static string StoreSecondGeneration(server.CConfiguration access, params CRuleDesc[] rules)
        {
            CSettingsContainer settings = new CSettingsContainer();
            rules.ToList().ForEach(settings.RulesContainer.Add);
            settings.AdvancedSettings.SplitMessages = true;
            // The export location decides where the .dat file goes. GetConfFilePath is asked for
            // the path, and the folder two levels up, which holds Rules, is deleted with
            // everything under it so that no earlier test's rules remain. The path is then asked
            // for again before Store writes the settings.
            CSettingsLoaderLocal loader = new CSettingsLoaderLocal(EnumSettingsFolderLocation.locationExport);
            string strDatFile = loader.GetConfFilePath();
            Directory.Delete(Path.GetDirectoryName(Path.GetDirectoryName(strDatFile)), true);
            strDatFile = loader.GetConfFilePath();
            loader.Store(settings);
            // With a null access argument no rights file is written. The conversion then yields no
            // security settings, as the last test asserts.
            if (access != null)
            {
                using (FileStream file = File.Create(Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(strDatFile)), "ExchangeRulesSettingsServer.dat")))
                {
                    // The rights file holds two objects back to back, a CSettingsVersion(1) header
                    // and then the configuration. Reading it expects that order.
                    new BinaryFormatter().Serialize(file, new CSettingsVersion(1));
                    new BinaryFormatter().Serialize(file, access);
                }
            }
            return strDatFile;
        }

        internal static CRuleDesc Rule(string strName, params IRuleConditionDesc[] conditions)
        {
            CRuleDesc rule = new CRuleDesc(strName, true);
            conditions.ToList().ForEach(rule.Conditions.Add);
            return rule;
        }

        internal static T Condition<T>(T condition, params IUserFilter[] filters) where T : IRuleConditionDesc
        {
            // Only sender and recipient conditions are handled, and any other T throws
            // InvalidCastException here. The detour through object is needed because C# cannot
            // cast a type parameter straight to an unrelated class type.
            CUserFiltersCollection collection = condition is CRuleConditionSenderIs ? ((CRuleConditionSenderIs)(object)condition).Filters : ((CRuleConditionRecipientIs)(object)condition).Filters;
            filters.ToList().ForEach(collection.Add);
            return condition;
        }

        private static CRuleConditionFindKeywords Keyword(string strKeyword, EnumTextSearchLocation location)
        {
            CRuleConditionFindKeywords keywords = new CRuleConditionFindKeywords();
            // The keyword is searched only in the locations given. The last test shows that a
            // subject-plus-body location is refused.
            keywords.Conditions.Add(new CKeywordDesc(strKeyword) { SearchLocation = location });
            return keywords;
        }

        [Fact]
        public void SecondGenerationSettingsConvertWithTheirAccessRights()
        {
            CRuleDesc rule = Rule("Offers",
                Condition(new CRuleConditionSenderIs(), new CUserFilterOrganizationalUnit("OU=Sales,DC=example,DC=com"), new CUserFilterSmtpAddress("john.smith@example.com", true)),
                Condition(new CRuleConditionRecipientIs(), new CUserFilterExternalUser()),
                Keyword("offer", EnumTextSearchLocation.locationSubject));
            rule.Exceptions.Add(Condition(new CRuleConditionSenderIs(true), new CUserFilterDisabledInAD()));
            rule.Exceptions.Add(Condition(new CRuleConditionRecipientIs(true), new CUserFilterInternalUser()));
            // The schedule is yearly and active in May. The test checks only that the
            // description's type and the Active flag survive.
            rule.Schedule = new CScheduleDesc { Active = true, Desc = new CScheduleYearlyDesc { Months = { EnumMonths.May } } };
            string strBlob = Blob(new CPlaceholderSenderProperty("Department"));
            string strDateBlob = Blob(new CPlaceholderDateTime { Format = "yyyy" });
            CRuleActionInsertDisclaimer disclaimer = new CRuleActionInsertDisclaimer();
            disclaimer.TextTemplates.Top.Visible = false;
            // Plain text uses the parser-ready form, with each placeholder written as "{C2Field/"
            // plus its blob and a closing brace. HTML carries the blob in a span's alt attribute
            // around display text. RTF escapes the braces.
            disclaimer.TextTemplates.Bottom.ParserReadyTemplateText = "Sales, {C2Field/" + strBlob + "} {C2Field/" + strDateBlob + "}";
            disclaimer.HtmlTemplates.Bottom.TemplateText = "<p>Sales, <span id=C2Field alt=\"" + strBlob + "\">{Department}</span></p>";
            disclaimer.RtfTemplates.Bottom.TemplateText = @"{\rtf1\ansi Sales, \{C2Field/" + strBlob + @"\}\par}";
            disclaimer.Options.Bottom.InsertOptions = CDisclaimerOptionsBottom.EnumInsertOption.insertAfterResponse;
            rule.Actions.Add(disclaimer);

            server.CConfiguration access = new server.CConfiguration();
            // Two users are allowed. One is an external user with edit and view rights on this
            // rule. The other is a directory user whose name reappears later as a Warning item in
            // the trace, while only the external user reaches the converted security settings.
            server.CSecurityDescExternalUser auditor = new server.CSecurityDescExternalUser { UserName = "auditor", UserPassword = "secret" };
            auditor.AdvancedRights.Add(rule.ID, new server.CRuleAccessRights { CanEdit = true, Visible = true });
            access.AllowedUsers.Add(auditor);
            access.AllowedUsers.Add(new server.CSecurityDescUser { DistinguishedName = new ADDistinguishedName("CN=Gone,OU=Nowhere,DC=example,DC=com") });
            string strDatFile = StoreSecondGeneration(access, rule);

            CSettingsConverterExchangeRules2 converter = new CSettingsConverterExchangeRules2();
            Assert.True(converter.CanConvert(strDatFile));
            Assert.False(new CSettingsConverterExchangeRules1().CanConvert(strDatFile));
            CConversionTrace trace = new CConversionTrace();
            CConversionResult result = converter.Proceed(strDatFile, trace, Log);

            Assert.True(result.AdvancedSettings.SplitMessages);
            Settings.RuleDesc converted = result.EngineSettings.Rules.Single();
            // Sender, recipient and keyword conditions stay three separate conditions.
            Assert.Equal(3, converted.Conditions.Count);
            Filter[] senders = Items(converted.Conditions[0]);
            Assert.Equal("OU=Sales,DC=example,DC=com", ((FilterUserOrganizationalUnit)senders[0]).DistinguishedName.Value);
            // Inside one converted condition, the old filters are separated by a FilterOr. For
            // example, the OU filter and the SMTP filter come out as [OU filter, FilterOr, SMTP
            // filter].
            Assert.IsType<FilterOr>(senders[1]);
            // The true passed to CUserFilterSmtpAddress arrives as UseMainAddressOnly.
            Assert.True(((FilterUserSmtpAddress)senders[2]).UseMainAddressOnly);
            Assert.Equal(EnumPersonType.Recipient, ((FilterUserExternal)Items(converted.Conditions[1]).Single()).PersonType);
            FilterHeaderNameAndValue keyword = (FilterHeaderNameAndValue)Items(converted.Conditions[2]).Single();
            // A subject keyword becomes a header name and value filter, with "Subject" as the name
            // and the keyword as the value.
            Assert.Equal(new[] { "Subject", "offer" }, new[] { keyword.NamePattern, keyword.ValuePattern });
            // Any one exception excepts the message.
            Assert.IsType<FilterUserDisabled>(Items(converted.Exceptions[0]).Single());
            // The two exceptions become three entries: the first exception, a FilterOr, and the
            // second exception.
            Assert.IsType<FilterOr>(converted.Exceptions[1]);
            Assert.Equal(EnumPersonType.Recipient, ((FilterUserInternal)Items(converted.Exceptions[2]).Single()).PersonType);
            Assert.Same(rule.Schedule.Desc.GetType(), converted.Schedule.Desc.GetType());
            Assert.True(converted.Schedule.Active);

            var layouts = ((ActionApplyMessageComposition)converted.Actions.Single()).CompositionLayout;
            // In plain text each embedded blob turns into a readable tag. The sender property
            // shows by its name and the date/time placeholder as "{Current date/time}", while its
            // "yyyy" format stays on the placeholder object.
            Assert.Equal("Sales, {Department} {Current date/time}", layouts.PureText.Bottom.Content);
            Assert.Equal("yyyy", layouts.PureText.Placeholders.OfType<PlaceholderDateTime>().Single().Format);
            Assert.Equal("<p>Sales, {Department}</p>", layouts.Html.Bottom.Content);
            Assert.Contains(@"Sales, \{Department\}", layouts.Rtf.Bottom.Content);
            // The RTF template embedded only the Department blob, so its layout holds just that
            // one placeholder.
            Assert.Equal("Department", ((PlaceholderSenderProperty)layouts.Rtf.Placeholders.Single()).PropertyName);
            Assert.False(layouts.PureText.Top.Visible);
            // insertAfterResponse on the old bottom options comes out as InsertAfterResponse on
            // the HTML bottom section.
            Assert.True(layouts.Html.Bottom.Options.InsertAfterResponse);

            // Security ends up enabled here because a rights file was present.
            Assert.True(result.SecuritySettings.SecurityEnabled);
            var allowed = (Legacy.Version26.Security.SecurityDescExternalUser)result.SecuritySettings.AllowedUsers.Single();
            Assert.Equal("auditor", allowed.UserName);
            var rights = allowed.Rights.CustomRulesRights.Single();
            // CanEdit and Visible carry over, and CanDelete, which was never set, comes out false.
            Assert.Equal(new object[] { rule.ID, true, false, true }, new object[] { rights.RuleId, rights.CanEdit, rights.CanDelete, rights.Visible });
            CConversionTraceItem unknown = trace.Single(item => item.Name == "CN=Gone,OU=Nowhere,DC=example,DC=com");
            Assert.Equal(EnumConversionResultState.Warning, unknown.Result);
        }
        [Fact]
        public void SecondGenerationArchiveConvertsWithItsAccessRights()
        {
            server.CConfiguration access = new server.CConfiguration();
            access.AllowedUsers.Add(new server.CSecurityDescExternalUser { UserName = "auditor", UserPassword = "secret" });
            string strDatFile = StoreSecondGeneration(access, Rule("Archived", Condition(new CRuleConditionSenderIs(), new CUserFilterExternalUser())));
            string strArchive = Path.Combine(NewFolder(), "settings.ersaf");
            // The whole settings folder, two levels above the .dat file, is zipped into a .ersaf
            // archive. The converter takes the archive path itself and finds both the rules and
            // the access rights inside.
            ER.Native.Lib.Interop.CZipper.CompressDirectory(Path.GetDirectoryName(Path.GetDirectoryName(strDatFile)), strArchive);

            CSettingsConverterExchangeRules2 converter = new CSettingsConverterExchangeRules2();
            Assert.True(converter.CanConvert(strArchive));
            CConversionResult result = converter.Proceed(strArchive, new CConversionTrace(), Log);

            Assert.Equal("Archived", result.EngineSettings.Rules.Single().Name);
            Assert.Equal("auditor", ((Legacy.Version26.Security.SecurityDescExternalUser)result.SecuritySettings.AllowedUsers.Single()).UserName);
        }

        // Writes the directory types under the names older builds gave them ("AD.ADValueString").
        private class OldDirectoryNames : System.Runtime.Serialization.SerializationBinder
        {
            public override void BindToName(Type serializedType, out string assemblyName, out string typeName)
            {
                assemblyName = null;
                // For types outside ER.Shared.AD both names stay null, which leaves
                // BinaryFormatter to use its default names. Types inside that namespace get "AD."
                // plus the class name.
                typeName = serializedType.Namespace == "ER.Shared.AD" ? "AD." + serializedType.Name : null;
            }

            public override Type BindToType(string assemblyName, string typeName)
            {
                // This binder is used only for writing, so it never has to resolve a type.
                return null;
            }
        }

        [Fact]
        public void StoredDirectoryTypesLoadUnderTheirOldNames()
        {
            ADPropertyCompareCriteria criteria = new ADPropertyCompareCriteria { new ADPropertyCompareCriterion { PropertyName = new ADPropertyName("department", "Department"), PropertyValue = new ADValueString(new[] { "Sales" }) } };
            MemoryStream stream = new MemoryStream();
            new BinaryFormatter { Binder = new OldDirectoryNames() }.Serialize(stream, new CUserFilterAdProperty(criteria));
            stream.Position = 0;
            // Decoding the bytes as ASCII confirms that the old type name really went into the
            // stream.
            Assert.Contains("AD.ADValueString", System.Text.Encoding.ASCII.GetString(stream.ToArray()));

            // The legacy binder has to map the "AD."-prefixed names back to current types, or the
            // cast to CUserFilterAdProperty fails.
            CUserFilterAdProperty loaded = (CUserFilterAdProperty)new BinaryFormatter { Binder = new SettingsConverter.Common.CSerializationLegacyBinder() }.Deserialize(stream);

            Assert.Equal("Sales", ((ADValueString)loaded.Criteria.Single().PropertyValue).Single());
        }

        private static CConversionResult ConvertSecondGeneration(CConversionTrace trace, params CRuleDesc[] rules)
        {
            // Passing null access means no rights file is written, so each caller gets null
            // security settings.
            return new CSettingsConverterExchangeRules2().Proceed(StoreSecondGeneration(null, rules), trace, Log);
        }

        [Fact]
        public void EachUserFilterKindBecomesItsCurrentFilter()
        {
            ADPropertyCompareCriteria criteria = new ADPropertyCompareCriteria { new ADPropertyCompareCriterion { PropertyName = new ADPropertyName("department", "Department"), PropertyValue = new ADValueString(new[] { "Sales" }), ComparsionType = EnumComparsionType.ceqEquals } };
            CRuleDesc rule = Rule("Kinds", Condition(new CRuleConditionRecipientIs(), new CUserFilterAllUsers(), new CUserFilterAdGroup("CN=Sales,DC=example,DC=com"),
                new CUserFilterAdUser("CN=John Smith,DC=example,DC=com"), new CUserFilterAdProperty(criteria), new CUserFilterInternalUser(), new CUserFilterSmtpAddressRecipients("a@other.test", false)));

            // FilterOr separators are dropped so that the list lines up one-to-one with the six
            // old filters.
            Filter[] filters = Items(ConvertSecondGeneration(new CConversionTrace(), rule).EngineSettings.Rules.Single().Conditions.Single()).Where(f => !(f is FilterOr)).ToArray();

            // The all-users filter becomes a plain FilterUser, and the recipients' SMTP filter
            // becomes FilterUserSmtpAddress.
            Assert.Equal(new[] { typeof(FilterUser), typeof(FilterUserIsMemberOfGroup), typeof(FilterUserIsAdUser), typeof(FilterUserAdProperty), typeof(FilterUserInternal), typeof(FilterUserSmtpAddress) }, filters.Select(f => f.GetType()));
            Assert.All(filters, f => Assert.Equal(EnumPersonType.Recipient, ((FilterUser)f).PersonType));
            Assert.Equal("CN=John Smith,DC=example,DC=com", ((FilterUserIsAdUser)filters[2]).DistinguishedName.Value);
            C2Common.AD.ADPropertyCompareCriterion criterion = ((FilterUserAdProperty)filters[3]).Criterion;
            // The old ceqEquals comparison comes out as HasValues in the current criterion, with
            // the LDAP name and the value kept.
            Assert.Equal(C2Common.AD.EnumComparsionType.HasValues, criterion.ComparsionType);
            Assert.Equal(new[] { "department", "Sales" }, new[] { criterion.PropertyName.LdapName, ((C2Common.AD.ADValueString)criterion.PropertyValue).Single() });
            Assert.Equal(new[] { "a@other.test" }, ((FilterUserSmtpAddress)filters[5]).Addresses);
        }

        [Fact]
        public void RulesTheCurrentFormatCannotHoldAreReportedAndTheOthersConverted()
        {
            ADPropertyCompareCriteria contains = new ADPropertyCompareCriteria { new ADPropertyCompareCriterion { PropertyName = new ADPropertyName("title", "Title"), PropertyValue = new ADValueString(new[] { "Sales" }), ComparsionType = EnumComparsionType.ceqContains } };
            CConversionTrace trace = new CConversionTrace();
            // Three rules use something the current format cannot hold: a keyword searched in body
            // as well as subject, a Contains comparison on a directory property, and the
            // not-in-directory filter. Each of these is left out and gets an Error item, and only
            // "Fine" is converted.
            CConversionResult result = ConvertSecondGeneration(trace,
                Rule("Body", Keyword("urgent", EnumTextSearchLocation.locationSubject | EnumTextSearchLocation.locationBody)),
                Rule("Contains", Condition(new CRuleConditionSenderIs(), new CUserFilterAdProperty(contains))),
                Rule("Unknown users", Condition(new CRuleConditionSenderIs(), new CUserFilterNotExistingInAD())),
                Rule("Fine", Condition(new CRuleConditionSenderIs(), new CUserFilterExternalUser())));

            Assert.Equal("Fine", result.EngineSettings.Rules.Single().Name);
            Assert.Null(result.SecuritySettings);
            Assert.True(trace.ErrorsOccured);
            Assert.Equal(new[] { "Body", "Contains", "Unknown users" }, trace.Where(i => i.Result == EnumConversionResultState.Error).Select(i => i.Name));
            // The check expects the trace's first item to be the Body rule's, with the keyword
            // quoted in its comment.
            Assert.Contains("urgent", trace.First().Comment);
        }
    }
}
