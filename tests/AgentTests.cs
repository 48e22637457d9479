/*
 * Runs disclaimer rules end to end: each test writes a rule set through the local settings loader,
 * builds a transport message from a MIME string, hands it to an agent from CAgentFactory and reads
 * back the body it left. Submit plays the transport. It raises the submitted-message event, waits
 * for the agent to finish, then submits every fork the agent made, so split copies come back as
 * separate items. SubmitAgain saves and reloads a processed message so that a second pass sees it
 * as the next hop would. Settings on disk are shared by all tests, so the collection attribute
 * keeps them from running side by side.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Agent;
using ER.Shared.AD;
using ER.Shared.Common;
using ER.Shared.Placeholders;
using ER.Shared.Placeholders.Utils;
using ER.Shared.Settings;
using ER.Shared.Settings.Actions;
using ER.Shared.Settings.Conditions;
using ER.Shared.Settings.Conditions.UserFilters;
using ER.Shared.Settings.Phrases;
using ER.Shared.Settings.Scheduler;
using EVVEREL.Serializers;
using ExchangeRulesLib;
using Microsoft.Exchange.Data.Transport;
using Microsoft.Exchange.Data.Transport.Routing;
using Xunit;

namespace Backend.Tests
{
    // J1 to J8 and J10 through the agent as the transport creates it (CalneLia.ER.Agent), with the
    // directory stand-in (stubs/ActiveDirectory) running.
    [Collection("Agent settings")]
    public class AgentTests
    {
        /// <summary>
        /// The plain message has an internal sender, one external To recipient and one internal Cc
        /// recipient; the split and recipient tests depend on that mix.
        /// </summary>
        private const string PlainMessage =
            "From: John Smith <john.smith@example.com>\r\nTo: partner@other.test\r\nCc: alice.brown@example.com\r\n" +
            "Subject: Quarterly offer\r\nMessage-ID: <m1@example.com>\r\nDate: Thu, 10 Dec 2026 10:00:00 +0000\r\n" +
            "MIME-Version: 1.0\r\nContent-Type: text/plain; charset=utf-8\r\n\r\nHello,\r\nplease find our offer below.\r\n";

        /// <summary>
        /// The HTML and RTF messages share the subject "Offer" and have no Cc, which is why the
        /// placeholder test accepts two subjects and an optional second recipient.
        /// </summary>
        private const string HtmlMessage =
            "From: John Smith <john.smith@example.com>\r\nTo: partner@other.test\r\nSubject: Offer\r\n" +
            "MIME-Version: 1.0\r\nContent-Type: text/html; charset=utf-8\r\n\r\n" +
            "<html><head><title>x</title></head><body><p>Hello partner</p></body></html>\r\n";

        private const string RtfMessage =
            "From: John Smith <john.smith@example.com>\r\nTo: partner@other.test\r\nSubject: Offer\r\n" +
            "MIME-Version: 1.0\r\nContent-Type: text/rtf; charset=us-ascii\r\n\r\n" +
            "{\\rtf1\\ansi\\ansicpg1252\\deff0{\\fonttbl{\\f0 Arial;}}\\pard\\f0 Hello partner\\par}\r\n";

        /// <summary>
        /// Suffix appended to each directory distinguished name in the filter tests, so they all
        /// sit under the same domain root.
        /// </summary>
        private const string Dc = ",DC=example,DC=com";

        static AgentTests()
        {
            new SettingsLoaderT<Config>().Store(Config.RelativePath, new Config { LdapPath = "LDAP://127.0.0.1:10389/DC=example,DC=com" });
        }

        // A placeholder as the parsers read it in plain text ({C2Field/blob}); Html and Rtf turn a
        // template of these into the other formats.
        private static string Field(IPlaceholderDesc placeholder, string strKind = "C2Field")
        {
            return "{" + strKind + "/" + CPlaceholderHelper.PlaceholderToBlob(placeholder) + "}";
        }

        private static string Html(string strText)
        {
            // Rewrites each placeholder into the span form the HTML parser reads, keeping the kind
            // as id and the blob as alt; for example {C2Field/abc} becomes <span id=C2Field
            // alt="abc">{x}</span>, and the whole text is wrapped in one paragraph.
            return "<p>" + Regex.Replace(strText, @"\{(C2\w+)/([^}]*)\}", "<span id=$1 alt=\"$2\">{x}</span>") + "</p>";
        }

        private static string Rtf(string strText)
        {
            // Escapes every brace, so {C2Field/abc} becomes \{C2Field/abc\}; the placeholders are
            // literal text in the RTF, not groups.
            return "{\\rtf1\\ansi{\\fonttbl{\\f0 Arial;}}\\pard\\f0 " + strText.Replace("{", "\\{").Replace("}", "\\}") + "\\par}";
        }

        private static CRuleDesc Rule(string strName, string strDisclaimer, params IRuleConditionDesc[] conditions)
        {
            CRuleDesc rule = new CRuleDesc(strName, true);
            // Turned off so the later rules in a stored set are still checked; only the stopping
            // rule in the first test turns it back on.
            rule.ProcessingOptionsIfApplied.StopProcessingAfterMe = false;
            foreach (IRuleConditionDesc condition in conditions)
            {
                rule.Conditions.Add(condition);
            }
            CRuleActionInsertDisclaimer action = new CRuleActionInsertDisclaimer();
            // The plain-text top is hidden by default, so plain messages only get the bottom text
            // unless a test turns it on.
            action.TextTemplates.Top.Visible = false;
            action.TextTemplates.Bottom.ParserReadyTemplateText = strDisclaimer;
            // The HTML top repeats the disclaimer after "Top", so one string tells top and bottom
            // apart in an HTML body.
            action.HtmlTemplates.Top.TemplateText = "<p>Top " + strDisclaimer + "</p>";
            action.HtmlTemplates.Bottom.TemplateText = "<p>" + strDisclaimer + "</p>";
            rule.Actions.Add(action);
            return rule;
        }

        private static CRuleConditionSenderIs SenderIs(IUserFilter filter)
        {
            CRuleConditionSenderIs condition = new CRuleConditionSenderIs();
            condition.Filters.Add(filter);
            return condition;
        }

        private static CRuleConditionRecipientIs RecipientIs(IUserFilter filter)
        {
            CRuleConditionRecipientIs condition = new CRuleConditionRecipientIs();
            condition.Filters.Add(filter);
            return condition;
        }

        private static CRuleConditionsGroup Group(bool bAndMode, params IRuleConditionDesc[] conditions)
        {
            CRuleConditionsGroup group = new CRuleConditionsGroup { AndMode = bAndMode };
            conditions.ToList().ForEach(group.Add);
            return group;
        }

        private static void Store(bool bSplit, params CRuleDesc[] rules)
        {
            CSettingsContainer settings = new CSettingsContainer();
            // Rules keep the order given here, which the stop test relies on: rules after the
            // stopping one must not apply.
            rules.ToList().ForEach(settings.RulesContainer.Add);
            settings.AdvancedSettings.SplitMessages = bSplit;
            // Info level is set so the rule checks reach the agent log read by the trace test.
            settings.LogFile.LogLevel = C2Common.EnumC2LogFileLevel.Info;
            new CSettingsLoaderLocal().Store(settings);
        }

        // Plays the transport: raises the event for the message and every fork, waits for the agent.
        internal static MailItem[] Submit(string strMime, CAgentFactory factory = null)
        {
            // A new factory is made when none is passed; tests that pass one reuse a single
            // factory across several submissions.
            factory = factory ?? new CAgentFactory();
            MailItem mailItem = MailItem.Load(new MemoryStream(Encoding.UTF8.GetBytes(strMime)));
            return Submit(factory, mailItem);
        }

        private static MailItem[] Submit(CAgentFactory factory, MailItem mailItem)
        {
            RoutingAgent agent = factory.CreateAgent(new SmtpServer("server", new[] { "example.com" }));
            SubmittedMessageEventSource source = new SubmittedMessageEventSource(mailItem);
            agent.RaiseSubmittedMessage(source, new QueuedMessageEventArgs(mailItem));
            // Fails the test if the agent has not signalled completion within a minute rather than
            // blocking forever.
            Assert.True(agent.AsyncContext.Completed.WaitOne(TimeSpan.FromSeconds(60)));
            // The result is depth first: this item, then each fork followed by its own forks.
            return new[] { mailItem }.Concat(source.ForkedMailItems.SelectMany(f => Submit(factory, f))).ToArray();
        }

        // The message as the agent left it, read back and submitted once more.
        private static MailItem[] SubmitAgain(CAgentFactory factory, MailItem mailItem)
        {
            MemoryStream saved = new MemoryStream();
            mailItem.Save(saved);
            return Submit(factory, MailItem.Load(new MemoryStream(saved.ToArray())));
        }

        internal static string Body(MailItem mailItem)
        {
            // Decodes with the body's declared charset, falling back to UTF-8 when none is set.
            using (StreamReader reader = new StreamReader(mailItem.Message.Body.GetContentReadStream(), Encoding.GetEncoding(mailItem.Message.Body.CharsetName ?? "utf-8")))
            {
                return reader.ReadToEnd();
            }
        }

        [Fact]
        public void RulesArePickedByStateScheduleConditionsExceptionsAndStop()
        {
            CRuleDesc inactive = Rule("Inactive", "D-INACTIVE");
            inactive.Active = false;
            CRuleDesc outOfSchedule = Rule("Out of schedule", "D-SCHEDULE");
            // Schedules the rule for the month after the current one: in month 12, 12 % 12 = 0 and
            // +1 gives 1; in month 5 it gives 6. So the rule is never in its schedule today.
            outOfSchedule.Schedule = new CScheduleDesc { Active = true, Desc = new CScheduleYearlyDesc { Months = { (C2Common.EnumMonths)((DateTime.Now.Month % 12) + 1) } } };
            CRuleDesc internalSender = Rule("Internal sender", "D-INTERNAL", SenderIs(new CUserFilterInternalUser()));
            // Group(false) is OR mode: the unknown address fails but the internal-sender filter
            // matches, so the group holds.
            CRuleDesc grouped = Rule("Grouped", "D-GROUPED", Group(false, SenderIs(new CUserFilterSmtpAddress("nobody@example.com", true)), SenderIs(new CUserFilterInternalUser())));
            CRuleDesc excepted = Rule("Excepted", "D-EXCEPTED");
            // The exception group is AND mode and both filters match the sender, so the exception
            // fires and the rule is skipped.
            excepted.Exceptions.Add(Group(true, SenderIs(new CUserFilterSmtpAddress("john.smith@example.com", true)), SenderIs(new CUserFilterInternalUser())));
            CRuleDesc stopping = Rule("Stopping", "D-STOP", SenderIs(new CUserFilterSmtpAddress("*@example.com", true)));
            stopping.ProcessingOptionsIfApplied.StopProcessingAfterMe = true;
            // Has no conditions and would apply, but comes after a rule that matched with stop
            // set.
            CRuleDesc afterStop = Rule("After stop", "D-AFTER");
            Store(false, inactive, outOfSchedule, internalSender, grouped, excepted, stopping, afterStop);

            string strBody = Body(Submit(PlainMessage).Single());

            Assert.Contains("D-INTERNAL", strBody);
            Assert.Contains("D-GROUPED", strBody);
            Assert.Contains("D-STOP", strBody);
            Assert.DoesNotContain("D-INACTIVE", strBody);
            Assert.DoesNotContain("D-SCHEDULE", strBody);
            Assert.DoesNotContain("D-EXCEPTED", strBody);
            Assert.DoesNotContain("D-AFTER", strBody);
        }

        [Fact]
        public void SplitMessageGivesEachRecipientGroupItsRules()
        {
            // True turns on splitting, so recipients that different rules apply to come back as
            // separate items.
            Store(true, Rule("External recipients", "D-EXTERNAL", RecipientIs(new CUserFilterExternalUser())));

            MailItem[] items = Submit(PlainMessage);

            // Two items: one carrying the external recipient and one carrying the internal Cc
            // recipient, each with a single recipient.
            Assert.Equal(2, items.Length);
            MailItem external = items.Single(i => i.Recipients.Single().Address.ToString() == "partner@other.test");
            MailItem internalCopy = items.Single(i => i.Recipients.Single().Address.ToString() == "alice.brown@example.com");
            Assert.Contains("D-EXTERNAL", Body(external));
            Assert.DoesNotContain("D-EXTERNAL", Body(internalCopy));
        }

        [Fact]
        public void HtmlAndPlainTextGetTopAndBottomDisclaimersOnce()
        {
            CRuleDesc rule = Rule("Everyone", "D-BOTTOM");
            CRuleActionInsertDisclaimer action = (CRuleActionInsertDisclaimer)rule.Actions.Single();
            action.TextTemplates.Top.Visible = true;
            action.TextTemplates.Top.ParserReadyTemplateText = "D-TOP";
            Store(false, rule);
            CAgentFactory factory = new CAgentFactory();

            MailItem html = Submit(HtmlMessage, factory).Single();
            string strHtml = Body(html);
            Assert.True(strHtml.IndexOf("Top D-BOTTOM") < strHtml.IndexOf("Hello partner"));
            Assert.True(strHtml.IndexOf("<p>D-BOTTOM</p>") > strHtml.IndexOf("Hello partner"));
            // The HTML body is expected to carry the product's demo marker besides the
            // disclaimers.
            Assert.Contains(CProductConfig.DemoMarkerHTML, strHtml);

            string strText = Body(Submit(PlainMessage, factory).Single());
            Assert.StartsWith("D-TOP", strText);
            Assert.True(strText.IndexOf("D-BOTTOM") > strText.IndexOf("offer below"));

            string strAgain = Body(SubmitAgain(factory, html).Single());
            // Splitting on the bottom paragraph yields one more piece than there are matches, so
            // "x D y" gives 2 pieces and 1 match; the resubmitted message must hold it exactly
            // once.
            Assert.Equal(1, strAgain.Split(new[] { "<p>D-BOTTOM</p>" }, StringSplitOptions.None).Length - 1);
        }

        [Fact]
        public void RemovedCopiesLeaveNothingOfThemselvesBehind()
        {
            CRuleDesc rule = Rule("Everyone", "K BOTTOM NOTE");
            CRuleActionInsertDisclaimer action = (CRuleActionInsertDisclaimer)rule.Actions.Single();
            action.TextTemplates.Top.Visible = true;
            action.TextTemplates.Top.ParserReadyTemplateText = "A TOP NOTE";
            action.HtmlTemplates.Top.TemplateText = "<p>A TOP NOTE</p>";
            foreach (var options in new[] { action.Options.Top, action.Options.Bottom })
            {
                // With removal on and the already-exists guard off, the second pass must strip the
                // first pass's notes and insert fresh ones.
                options.RemoveExistingDisclaimer = true;
                options.DoNotInsertIfAlreadyExists = false;
            }
            Store(false, rule);
            CAgentFactory factory = new CAgentFactory();

            foreach (string strMime in new[] { PlainMessage, HtmlMessage })
            {
                string strAgain = Body(SubmitAgain(factory, Submit(strMime, factory).Single()).Single());
                Assert.Single(Regex.Matches(strAgain, "A TOP NOTE"));
                Assert.Single(Regex.Matches(strAgain, "K BOTTOM NOTE"));
                // Tags and whitespace are stripped so a leftover piece that abuts a fresh note
                // shows as a joined pair, such as "...NOTE" before "ATOPNOTE" reading "NOTEA"; the
                // single-match checks alone would miss partial remnants.
                string strBare = Regex.Replace(strAgain, @"<[^>]*>|\s", "");
                Assert.DoesNotContain("NOTEA", strBare);
                Assert.DoesNotContain("KK", strBare);
            }
        }

        [Fact]
        public void TraceGoesToTheAgentLogAndNewSettingsAreRead()
        {
            Store(false, Rule("First settings", "D-FIRST"));
            CAgentFactory factory = new CAgentFactory();
            // The same factory serves both submissions, so the second result shows that new
            // settings are read without a new agent factory.
            Assert.Contains("D-FIRST", Body(Submit(PlainMessage, factory).Single()));

            // The only rule in the new set needs a sender the message does not have, so no
            // disclaimer is expected.
            Store(false, Rule("Second settings", "D-SECOND", SenderIs(new CUserFilterSmtpAddress("nobody@example.com", true))));
            Assert.DoesNotContain("D-FIRST", Body(Submit(PlainMessage, factory).Single()));

            // Reads the agent log whose path sorts last in the settings folder's Logs directory.
            string strLog = File.ReadAllText(Directory.GetFiles(Path.Combine(new CSettingsRootFolderPath(EnumSettingsFolderLocation.locationDefault).Value, "Logs"), "Agent_*.log").Max());
            Assert.Contains("== Checking rule 'First settings' ==", strLog);
            Assert.Contains("== Checking rule 'Second settings' ==", strLog);
            // The expected text, double spaces included, is the failed condition's line as the
            // agent writes it.
            Assert.Contains("Sender is  Email address:  nobody@example.com - failed", strLog);
        }

        [Fact]
        public void KeywordsAreLookedForWhereTheyAreSetAndConditionsShortCut()
        {
            CRuleConditionFindKeywords inSubject = new CRuleConditionFindKeywords();
            // The subject keyword has upper case and a trailing space, yet the OR rule is expected
            // to match on it.
            inSubject.Conditions.Add(new CKeywordDesc("OFFER ") { SearchLocation = EnumTextSearchLocation.locationSubject });
            CRuleConditionFindKeywords bodyOnly = new CRuleConditionFindKeywords();
            // The word is in the subject only, not in the body, so this body-only keyword fails.
            bodyOnly.Conditions.Add(new CKeywordDesc("Quarterly") { SearchLocation = EnumTextSearchLocation.locationBody });
            CRuleDesc andRule = Rule("And", "D-AND", inSubject, bodyOnly);
            CRuleDesc orRule = Rule("Or", "D-OR", bodyOnly, inSubject);
            // Switches the rule's own conditions to OR; the body keyword fails and the subject
            // keyword carries it.
            orRule.Conditions.AndMode = false;
            // A rule with no conditions is expected to apply.
            CRuleDesc emptyRule = Rule("No conditions", "D-EMPTY");
            Store(false, andRule, orRule, emptyRule);

            string strBody = Body(Submit(PlainMessage).Single());

            Assert.DoesNotContain("D-AND", strBody);
            Assert.Contains("D-OR", strBody);
            Assert.Contains("D-EMPTY", strBody);
        }

        [Fact]
        public void SenderAndRecipientFiltersAreJudgedAgainstTheDirectory()
        {
            ADPropertyCompareCriteria department = new ADPropertyCompareCriteria { new ADPropertyCompareCriterion {
                PropertyName = new ADPropertyName("department", "Department"), PropertyValue = new ADValueString(new[] { "sales" }), ComparsionType = EnumComparsionType.ceqContains } };
            Store(false,
                Rule("Sender in OU", "D-OU", SenderIs(new CUserFilterOrganizationalUnit("OU=Sales" + Dc))),
                Rule("Sender is John", "D-JOHN", SenderIs(new CUserFilterAdUser("CN=John Smith,OU=Europe,OU=Sales" + Dc))),
                Rule("Sender is Alice", "D-ALICE", SenderIs(new CUserFilterAdUser("CN=Alice Brown,OU=IT" + Dc))),
                Rule("Sender in nested group", "D-ALLSTAFF", SenderIs(new CUserFilterAdGroup("CN=All Staff,OU=Groups" + Dc))),
                Rule("Sender in other group", "D-ADMINS", SenderIs(new CUserFilterAdGroup("CN=IT Admins,OU=Groups" + Dc))),
                Rule("Recipient in group", "D-TOADMINS", RecipientIs(new CUserFilterAdGroup("CN=IT Admins,OU=Groups" + Dc))),
                Rule("Sender property", "D-DEPARTMENT", SenderIs(new CUserFilterAdProperty(department))),
                Rule("Sender alias", "D-ALIAS", SenderIs(new CUserFilterSmtpAddress("john@sales.example.com", false))),
                Rule("Sender disabled", "D-SENDERDISABLED", SenderIs(new CUserFilterDisabledInAD())),
                Rule("Recipient disabled", "D-TODISABLED", RecipientIs(new CUserFilterDisabledInAD())),
                Rule("Sender not in AD", "D-SENDERUNKNOWN", SenderIs(new CUserFilterNotExistingInAD())),
                Rule("Recipient not in AD", "D-TOUNKNOWN", RecipientIs(new CUserFilterNotExistingInAD())),
                Rule("All users", "D-EVERYONE", SenderIs(new CUserFilterAllUsers())));

            // Adds a second Cc address, giving the recipient filters another recipient to judge.
            string strBody = Body(Submit(PlainMessage.Replace("Cc: alice.brown@example.com", "Cc: alice.brown@example.com, bob.old@example.com")).Single());

            foreach (string strApplied in new[] { "D-OU", "D-JOHN", "D-ALLSTAFF", "D-TOADMINS", "D-DEPARTMENT", "D-ALIAS", "D-TODISABLED", "D-TOUNKNOWN", "D-EVERYONE" })
                Assert.Contains(strApplied, strBody);
            foreach (string strSkipped in new[] { "D-ALICE", "D-ADMINS", "D-SENDERDISABLED", "D-SENDERUNKNOWN" })
                Assert.DoesNotContain(strSkipped, strBody);
        }

        [Fact]
        public void PlaceholdersAreFilledInEachFormatAndEmptyRtBlocksDropped()
        {
            // The template fills the sender's title, the subject and the recipient addresses, then
            // two removable blocks, each between an open and a close tag: one for telephone and
            // one for fax.
            string strTemplate = Field(new CPlaceholderSenderProperty("title")) + " / " + Field(new CPlaceholderMessageSubject()) + " / " + Field(new CPlaceholderRecipientAddress())
                + Field(new CPlaceholderRtOpenTag(), "C2RTOpen") + " Tel " + Field(new CPlaceholderSenderProperty("telephoneNumber")) + Field(new CPlaceholderRtCloseTag(), "C2RTClose")
                + Field(new CPlaceholderRtOpenTag(), "C2RTOpen") + " Fax " + Field(new CPlaceholderSenderProperty("facsimileTelephoneNumber")) + Field(new CPlaceholderRtCloseTag(), "C2RTClose");
            CRuleDesc rule = Rule("Placeholders", "");
            CRuleActionInsertDisclaimer action = (CRuleActionInsertDisclaimer)rule.Actions.Single();
            action.TextTemplates.Bottom.ParserReadyTemplateText = strTemplate;
            action.HtmlTemplates.Top.Visible = false;
            action.HtmlTemplates.Bottom.TemplateText = Html(strTemplate);
            action.RtfTemplates.Top.Visible = false;
            action.RtfTemplates.Bottom.TemplateText = Rtf(strTemplate);
            Store(false, rule);
            CAgentFactory factory = new CAgentFactory();

            foreach (string strMessage in new[] { PlainMessage, HtmlMessage, RtfMessage })
            {
                string strBody = Body(Submit(strMessage, factory).Single());
                // The subject alternation covers the plain message's subject and the shorter one
                // of the HTML and RTF messages; only the plain message has a Cc recipient to list.
                Assert.Matches(@"Sales Manager / (Quarterly o|O)ffer / partner@other.test(; alice.brown@example.com)? Tel \+44 20 7946 0001", strBody);
                // The fax block is expected to be dropped entirely, label included, because its
                // placeholder fills empty.
                Assert.DoesNotContain("Fax", strBody);
            }
        }

        [Fact]
        public void RtfMessageGetsItsDisclaimersWithLinksTheRightWayRound()
        {
            CRuleDesc rule = Rule("Rich text", "");
            CRuleActionInsertDisclaimer action = (CRuleActionInsertDisclaimer)rule.Actions.Single();
            action.RtfTemplates.Top.TemplateText = Rtf("D-TOP");
            // The bottom holds a placeholder that should become the sender address as a link.
            action.RtfTemplates.Bottom.TemplateText = Rtf("Mail " + Field(new CPlaceholderSenderEmailAsLink()));
            Store(false, rule);

            string strBody = Body(Submit(RtfMessage).Single());

            Assert.True(strBody.IndexOf("D-TOP") < strBody.IndexOf("Hello partner"));
            // The link must follow the original body as an RTF HYPERLINK field with a mailto
            // target and underlined result.
            Assert.Matches(@"Hello partner[\s\S]*Mail \{\\field\{\\\*\\fldinst HYPERLINK ""mailto:john.smith@example.com""\}\{\\fldrslt\{\\ul john.smith@example.com\}", strBody);
        }

        [Fact]
        public void TemplateRotatingAndQrImagesArriveAsInlineAttachments()
        {
            string strFolder = Path.Combine(Path.GetTempPath(), "er-agent-images");
            Directory.CreateDirectory(strFolder);
            // Writes the image file that the template's img tag and the rotating-image folder both
            // point to.
            File.WriteAllBytes(Path.Combine(strFolder, "logo.png"), Convert.FromBase64String(
                "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg=="));
            CRuleDesc rule = Rule("Images", "");
            ((CRuleActionInsertDisclaimer)rule.Actions.Single()).HtmlTemplates.Bottom.TemplateText = "<p><img src=\"" + Path.Combine(strFolder, "logo.png") + "\">"
                + Html(Field(new CPlaceholderRotatingImage { FolderPath = strFolder }) + Field(new CPlaceholderQRCode { QRCodeTemplate = "D-QR" })) + "</p>";
            Store(false, rule);

            MailItem mailItem = Submit(HtmlMessage).Single();
            MemoryStream saved = new MemoryStream();
            mailItem.Save(saved);
            // Reparsed with MimeKit to inspect the saved MIME parts.
            MimeKit.MimeMessage mime = MimeKit.MimeMessage.Load(new MemoryStream(saved.ToArray()));

            // Counts inline parts with a content id that the HTML body references as cid:,
            // expecting one for each of the three images.
            Assert.Equal(3, mime.BodyParts.OfType<MimeKit.MimePart>().Count(p => p.ContentId != null && p.ContentDisposition.Disposition == "inline"
                && mime.HtmlBody.Contains("src=\"cid:" + p.ContentId + "\"")));
        }
    }
}
