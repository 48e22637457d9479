using System;
using System.IO;
using System.Linq;
using System.Text;
using Agent;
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
    // J1, J3, J4, J7, J8 and J10 through the agent as the transport creates it (CalneLia.ER.Agent).
    public class AgentTests
    {
        private const string PlainMessage =
            "From: John Smith <john.smith@example.com>\r\nTo: partner@other.test\r\nCc: alice.brown@example.com\r\n" +
            "Subject: Quarterly offer\r\nMessage-ID: <m1@example.com>\r\nDate: Thu, 10 Dec 2026 10:00:00 +0000\r\n" +
            "MIME-Version: 1.0\r\nContent-Type: text/plain; charset=utf-8\r\n\r\nHello,\r\nplease find our offer below.\r\n";

        private const string HtmlMessage =
            "From: John Smith <john.smith@example.com>\r\nTo: partner@other.test\r\nSubject: Offer\r\n" +
            "MIME-Version: 1.0\r\nContent-Type: text/html; charset=utf-8\r\n\r\n" +
            "<html><head><title>x</title></head><body><p>Hello partner</p></body></html>\r\n";

        static AgentTests()
        {
            new SettingsLoaderT<Config>().Store(Config.RelativePath, new Config { LdapPath = "LDAP://127.0.0.1:1/DC=example,DC=com" });
        }

        private static CRuleDesc Rule(string strName, string strDisclaimer, params IRuleConditionDesc[] conditions)
        {
            CRuleDesc rule = new CRuleDesc(strName, true);
            rule.ProcessingOptionsIfApplied.StopProcessingAfterMe = false;
            foreach (IRuleConditionDesc condition in conditions)
            {
                rule.Conditions.Add(condition);
            }
            CRuleActionInsertDisclaimer action = new CRuleActionInsertDisclaimer();
            action.TextTemplates.Top.Visible = false;
            action.TextTemplates.Bottom.ParserReadyTemplateText = strDisclaimer;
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

        private static void Store(bool bSplit, params CRuleDesc[] rules)
        {
            CSettingsContainer settings = new CSettingsContainer();
            rules.ToList().ForEach(settings.RulesContainer.Add);
            settings.AdvancedSettings.SplitMessages = bSplit;
            settings.LogFile.LogLevel = C2Common.EnumC2LogFileLevel.Info;
            new CSettingsLoaderLocal().Store(settings);
        }

        // Plays the transport: raises the event for the message and every fork, waits for the agent.
        private static MailItem[] Submit(string strMime, CAgentFactory factory = null)
        {
            factory = factory ?? new CAgentFactory();
            MailItem mailItem = MailItem.Load(new MemoryStream(Encoding.UTF8.GetBytes(strMime)));
            return Submit(factory, mailItem);
        }

        private static MailItem[] Submit(CAgentFactory factory, MailItem mailItem)
        {
            RoutingAgent agent = factory.CreateAgent(new SmtpServer("server", new[] { "example.com" }));
            SubmittedMessageEventSource source = new SubmittedMessageEventSource(mailItem);
            agent.RaiseSubmittedMessage(source, new QueuedMessageEventArgs(mailItem));
            Assert.True(agent.AsyncContext.Completed.WaitOne(TimeSpan.FromSeconds(60)));
            return new[] { mailItem }.Concat(source.ForkedMailItems.SelectMany(f => Submit(factory, f))).ToArray();
        }

        private static string Body(MailItem mailItem)
        {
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
            outOfSchedule.Schedule = new CScheduleDesc { Active = true, Desc = new CScheduleYearlyDesc { Months = { (C2Common.EnumMonths)((DateTime.Now.Month % 12) + 1) } } };
            CRuleDesc internalSender = Rule("Internal sender", "D-INTERNAL", SenderIs(new CUserFilterInternalUser()));
            CRuleDesc excepted = Rule("Excepted", "D-EXCEPTED");
            CRuleConditionSenderIs exception = new CRuleConditionSenderIs(true);
            exception.Filters.Add(new CUserFilterSmtpAddress("john.smith@example.com", true));
            excepted.Exceptions.Add(exception);
            CRuleDesc stopping = Rule("Stopping", "D-STOP", SenderIs(new CUserFilterSmtpAddress("*@example.com", true)));
            stopping.ProcessingOptionsIfApplied.StopProcessingAfterMe = true;
            CRuleDesc afterStop = Rule("After stop", "D-AFTER");
            Store(false, inactive, outOfSchedule, internalSender, excepted, stopping, afterStop);

            string strBody = Body(Submit(PlainMessage).Single());

            Assert.Contains("D-INTERNAL", strBody);
            Assert.Contains("D-STOP", strBody);
            Assert.DoesNotContain("D-INACTIVE", strBody);
            Assert.DoesNotContain("D-SCHEDULE", strBody);
            Assert.DoesNotContain("D-EXCEPTED", strBody);
            Assert.DoesNotContain("D-AFTER", strBody);
        }

        [Fact]
        public void SplitMessageGivesEachRecipientGroupItsRules()
        {
            CRuleConditionRecipientIs externalRecipient = new CRuleConditionRecipientIs();
            externalRecipient.Filters.Add(new CUserFilterExternalUser());
            Store(true, Rule("External recipients", "D-EXTERNAL", externalRecipient));

            MailItem[] items = Submit(PlainMessage);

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
            Assert.Contains(CProductConfig.DemoMarkerHTML, strHtml);

            string strText = Body(Submit(PlainMessage, factory).Single());
            Assert.StartsWith("D-TOP", strText);
            Assert.True(strText.IndexOf("D-BOTTOM") > strText.IndexOf("offer below"));

            MemoryStream saved = new MemoryStream();
            html.Save(saved);
            string strAgain = Body(Submit(factory, MailItem.Load(new MemoryStream(saved.ToArray()))).Single());
            Assert.Equal(1, strAgain.Split(new[] { "<p>D-BOTTOM</p>" }, StringSplitOptions.None).Length - 1);
        }

        [Fact]
        public void TraceGoesToTheAgentLogAndNewSettingsAreRead()
        {
            Store(false, Rule("First settings", "D-FIRST"));
            CAgentFactory factory = new CAgentFactory();
            Assert.Contains("D-FIRST", Body(Submit(PlainMessage, factory).Single()));

            Store(false, Rule("Second settings", "D-SECOND", SenderIs(new CUserFilterSmtpAddress("nobody@example.com", true))));
            Assert.DoesNotContain("D-FIRST", Body(Submit(PlainMessage, factory).Single()));

            string strLog = File.ReadAllText(Directory.GetFiles(Path.Combine(new CSettingsRootFolderPath(EnumSettingsFolderLocation.locationDefault).Value, "Logs"), "Agent_*.log").Max());
            Assert.Contains("== Checking rule 'First settings' ==", strLog);
            Assert.Contains("== Checking rule 'Second settings' ==", strLog);
            Assert.Contains("Sender is  Email address:  nobody@example.com - failed", strLog);
        }

        [Fact]
        public void KeywordsAreLookedForWhereTheyAreSetAndConditionsShortCut()
        {
            CRuleConditionFindKeywords inSubject = new CRuleConditionFindKeywords();
            inSubject.Conditions.Add(new CKeywordDesc("OFFER ") { SearchLocation = EnumTextSearchLocation.locationSubject });
            CRuleConditionFindKeywords bodyOnly = new CRuleConditionFindKeywords();
            bodyOnly.Conditions.Add(new CKeywordDesc("Quarterly") { SearchLocation = EnumTextSearchLocation.locationBody });
            CRuleDesc andRule = Rule("And", "D-AND", inSubject, bodyOnly);
            CRuleDesc orRule = Rule("Or", "D-OR", bodyOnly, inSubject);
            orRule.Conditions.AndMode = false;
            CRuleDesc emptyRule = Rule("No conditions", "D-EMPTY");
            Store(false, andRule, orRule, emptyRule);

            string strBody = Body(Submit(PlainMessage).Single());

            Assert.DoesNotContain("D-AND", strBody);
            Assert.Contains("D-OR", strBody);
            Assert.Contains("D-EMPTY", strBody);
        }
    }
}
