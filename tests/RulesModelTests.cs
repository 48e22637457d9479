/*
 * Exercises the rules model: container edits, cloning with fresh IDs, dirty tracking that reaches
 * from deep inside a rule up to its container, saving rule folders and template files through
 * BinaryFormatter with a file streaming context, the HTML image harvester, address pattern
 * matching, and multimethod dispatch. NewRule builds the same kind of rule for every test: one
 * sender-is condition holding one SMTP filter, plus one disclaimer action.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using C2Common.Multimethods;
using ER.Shared.Common;
using ER.Shared.Settings;
using ER.Shared.Settings.Actions;
using ER.Shared.Settings.Conditions;
using ER.Shared.Settings.Conditions.UserFilters;
using ER.Shared.Settings.Phrases;
using ExchangeRulesLib;
using Xunit;

namespace Backend.Tests
{
    // J11: editing the rules model (part 010).
    public class RulesModelTests
    {
        private static CRuleDesc NewRule(string strName, string strAddress)
        {
            CRuleDesc rule = new CRuleDesc(strName, true);
            CRuleConditionSenderIs senderIs = new CRuleConditionSenderIs();
            senderIs.Filters.Add(new CUserFilterSmtpAddress(strAddress, true));
            rule.Conditions.Add(senderIs);
            rule.Actions.Add(new CRuleActionInsertDisclaimer());
            return rule;
        }

        [Fact]
        public void RulesAreEditedFoundClonedAndDescribed()
        {
            // The indicator starts clean, and adding rules marks it dirty.
            CRuleDescContainer rules = new CRuleDescContainer(new CDirtyIndicator(false));
            CRuleDesc first = NewRule("First", "*@example.com");
            CRuleDesc second = NewRule("Second", "boss@example.com");
            rules.Add(first);
            rules.Add(second);
            Assert.True(rules.DirtyIndicator.IsDirty);

            // After the swap the order is Second, First, and the rename gives Second, Renamed;
            // Find returns the same instance by ID.
            rules.Swap(0, 1);
            rules.Rename(first, "Renamed");
            Assert.Equal(new[] { "Second", "Renamed" }, rules.Select(r => r.Name));
            Assert.Same(first, rules.Find(first.ID));

            // A clone gets a new ID for the rule and for each of its actions.
            CRuleDesc copy = (CRuleDesc)first.Clone();
            Assert.NotEqual(first.ID, copy.ID);
            Assert.NotEqual(first.Actions.First().ID, copy.Actions.First().ID);

            rules.Remove(second);
            Assert.Single(rules);

            // The description text is compared exactly, including its doubled and trailing spaces.
            Assert.Equal("Sender is  Email address:  *@example.com ", first.Conditions.First().Description.ToString());
        }

        [Fact]
        public void RenamingARuleBackKeepsItsFolderOnSave()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            CRuleDescContainer rules = new CRuleDescContainer();
            CRuleDesc rule = NewRule("Alpha", "a@example.com");
            rules.Add(rule);
            rules.Rename(rule, "Beta");
            // The name goes to Beta and back to "Alpha " with a trailing space.
            rules.Rename(rule, "Alpha ");

            StreamingContext context = new StreamingContext(StreamingContextStates.File, new CSerializationAdditionalData(Path.Combine(dir, "ExchangeRules.dat")));
            // Serializing with a File context writes rule folders beside the .dat path given in
            // the additional data; the stream itself is thrown away.
            new BinaryFormatter(null, context).Serialize(new MemoryStream(), rules);

            // The folder is "Alpha-" plus the rule's ID, so the trailing space from the last
            // rename does not reach the folder name.
            Assert.True(File.Exists(Path.Combine(dir, "Alpha-" + rule.ID, "rule.dat")));
        }

        [Fact]
        public void ClonedDisclaimerKeepsItsOwnTemplatesOnDisk()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "ExchangeRules.dat");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            CRuleDescContainer rules = new CRuleDescContainer();
            CRuleDesc rule = NewRule("Rule", "a@example.com");
            // The clone is taken before either text is set, so the two disclaimers diverge only
            // afterwards.
            CRuleActionInsertDisclaimer copy = (CRuleActionInsertDisclaimer)((CRuleDesc)rule.Clone()).Actions.First();
            ((CRuleActionInsertDisclaimer)rule.Actions.First()).HtmlTemplates.Top.TemplateText = "original";
            copy.HtmlTemplates.Top.TemplateText = "copy";
            // One rule now holds both the original disclaimer and its clone.
            rule.Actions.Add(copy);
            rules.Add(rule);

            BinaryFormatter formatter = new BinaryFormatter(null, new StreamingContext(StreamingContextStates.File, new CSerializationAdditionalData(file)));
            MemoryStream stream = new MemoryStream();
            formatter.Serialize(stream, rules);
            stream.Position = 0;
            CRuleDescContainer loaded = (CRuleDescContainer)formatter.Deserialize(stream);

            // After saving and reloading, each disclaimer keeps its own top template text, in
            // action order, so the clone does not share template files with the original.
            Assert.Equal(new[] { "original", "copy" }, loaded.Single().Actions.Select(a => ((CRuleActionInsertDisclaimer)a).HtmlTemplates.Top.TemplateText));
        }

        [Fact]
        public void WrapperTemplatesReplaceTheRulesDisclaimer()
        {
            CRuleDescWrapper rule = new CRuleDescWrapper("Rule", true);
            rule.Actions.Add(new CRuleActionInsertDisclaimer());
            CRuleActionInsertDisclaimer disclaimer = new CRuleActionInsertDisclaimer();

            // Setting Templates replaces the existing disclaimer action instead of adding a second
            // one.
            rule.Templates = disclaimer;

            Assert.Same(disclaimer, rule.Actions.Single());
        }

        [Fact]
        public void HarvesterCopiesTemplateImagesBesideTheSettings()
        {
            string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            string images = Path.Combine(root, "rule", "Images");
            Directory.CreateDirectory(images);
            File.WriteAllBytes(Path.Combine(root, "logo.png"), new byte[] { 1, 2, 3 });
            // A stale file already in the target folder, which is gone after Proceed.
            File.WriteAllText(Path.Combine(images, "stale.png"), "old");

            CDisclaimerTemplateDescHtml template = new CDisclaimerTemplateDescHtml();
            template.DirtyIndicator = new CDirtyIndicator();
            template.TemplateFilePath = Path.Combine(root, "template.html");
            template.TemplateText = "<p><img src=\"logo.png\"></p>";

            Directory.CreateDirectory(Path.Combine(root, "other"));
            File.WriteAllBytes(Path.Combine(root, "other", "logo.png"), new byte[] { 4, 5 });
            CDisclaimerTemplateDescHtml other = new CDisclaimerTemplateDescHtml();
            other.DirtyIndicator = new CDirtyIndicator();
            other.TemplateFilePath = Path.Combine(root, "other", "template.html");
            other.TemplateText = "<img src=\"logo.png\">";

            // Each relative image source is resolved against its own template's folder, so the two
            // templates name different files that are both called logo.png.
            CDisclaimerTemplateHtmlImagesHarvester harvester = new CDisclaimerTemplateHtmlImagesHarvester(images);
            harvester.AddTemplate(template);
            harvester.AddTemplate(other);
            harvester.Proceed();

            Assert.Equal("<p><img src=\"Images\\logo.png\"></p>", template.TemplateText);
            // The second logo.png finds its name taken and is copied as logo1.png; each source is
            // rewritten to a path under Images with a backslash.
            Assert.Equal("<img src=\"Images\\logo1.png\">", other.TemplateText);
            Assert.Equal(new[] { "logo.png", "logo1.png" }, Directory.GetFiles(images).Select(Path.GetFileName).OrderBy(n => n));
            // The first template's file keeps its name and its own bytes.
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(images, "logo.png")));
        }

        [Fact]
        public void ChangeDeepInsideARuleMarksTheContainerDirty()
        {
            CRuleDescContainer rules = new CRuleDescContainer();
            CRuleDesc rule = NewRule("Rule", "a@example.com");
            rules.Add(rule);
            // Cleared after Add so that only the edit below can set it again.
            rules.DirtyIndicator.IsDirty = false;

            CUserFilterSmtpAddress filter = (CUserFilterSmtpAddress)((CRuleConditionSenderIs)rule.Conditions.First()).Filters[0];
            // A flag on a filter nested inside a condition inside a rule reaches the container's
            // indicator.
            filter.UseMainAddressOnly = false;

            Assert.True(rules.DirtyIndicator.IsDirty);

            CRuleConditionFindKeywords keywords = new CRuleConditionFindKeywords();
            keywords.Conditions.Add(new CKeywordDesc("confidential"));
            rule.Conditions.Add(keywords);
            rules.DirtyIndicator.IsDirty = false;
            // A condition added after the rule joined the container is tracked too, down to the
            // keyword's text.
            keywords.Conditions[0].Keyword = "secret";
            Assert.True(rules.DirtyIndicator.IsDirty);

            CRuleDesc added = NewRule("Added", "b@example.com");
            // Rules added with AddRange are wired to the container just as Add wires them.
            rules.AddRange(new[] { added });
            rules.DirtyIndicator.IsDirty = false;
            added.Active = false;
            Assert.True(rules.DirtyIndicator.IsDirty);
        }

        [Fact]
        public void LoadedObjectsTakeEditsBeforeTheyGetAnIndicator()
        {
            // Objects returned by CObjectCloner.Proceed accept property sets; the values are
            // stored and read back unchanged.
            CRuleDesc rule = CObjectCloner<CRuleDesc>.Proceed(NewRule("Rule", "a@example.com"));
            rule.Name = "Renamed";
            Assert.Equal("Renamed", rule.Name);

            CUserFilterWithSmtpEmails recipients = CObjectCloner<CUserFilterWithSmtpEmails>.Proceed(new CUserFilterWithSmtpEmails(new CUserFilterAllUsers(), new List<string>()));
            recipients.SmtpEmailsCollection = new List<string> { "admin@example.com" };
            Assert.Equal("admin@example.com", recipients.SmtpEmailsCollection.Single());
        }

        [Fact]
        public void CloneTracksItsOwnChanges()
        {
            CRuleDesc rule = NewRule("Rule", "a@example.com");
            // The clone has an indicator of its own.
            CRuleDesc copy = (CRuleDesc)rule.Clone();
            rule.DirtyIndicator.IsDirty = false;

            ((CRuleConditionSenderIs)copy.Conditions.First()).Filters.Add(new CUserFilterExternalUser());

            // Editing the clone's filters marks only the clone dirty; the original stays clean.
            Assert.True(copy.DirtyIndicator.IsDirty);
            Assert.False(rule.DirtyIndicator.IsDirty);

            CUserFilterAdProperty property = new CUserFilterAdProperty();
            ((CUserFilterAdProperty)property.Clone()).Criteria.AndCondition = true;
            // The cloned filter's Criteria is a separate object, so changing it leaves the
            // original false.
            Assert.False(property.Criteria.AndCondition);
        }

        [Theory]
        [InlineData("*@example.com", "John.Doe@EXAMPLE.com", true)]
        [InlineData("j?hn@example.com", "john@example.com", true)]
        [InlineData("*@example.com", "john@example.org", false)]
        [InlineData("john@example.com", "xjohn@example.com", false)]
        public void AddressPatternsMatchAnyAddress(string strPattern, string strAddress, bool bExpected)
        {
            // The pattern is one of two, and the address is one of two; a match between any
            // pattern and any address is enough. The examples show "*" matching any run of
            // characters, "?" matching one character, case being ignored, and the whole address
            // having to match, so a leading "x" fails.
            CAddressVector patterns = new CAddressVector(new[] { "nobody@nowhere.test", strPattern });
            Assert.Equal(bExpected, patterns.MatchAddress(new CStringVector(new[] { "other@other.test", strAddress })));
        }

        [Fact]
        public void MultimethodsDispatchOnTheExactRuntimeType()
        {
            string called = null;
            CMethodsContainer<IUserFilter> methods = new CMethodsContainer<IUserFilter>();
            methods.Add(new CMethodPtr<CUserFilterSmtpAddress, IUserFilter>(f => called = "smtp"));
            methods.Add(new CMethodPtr<CUserFilterExternalUser, IUserFilter>(f => called = "external"));

            // Invoke returns true and calls the method registered for the object's runtime type.
            Assert.True(methods.Invoke(new CUserFilterExternalUser()));
            Assert.Equal("external", called);
            // A type with no method registered for it is not dispatched, not even to the
            // CUserFilterSmtpAddress entry; Invoke returns false and the earlier result stays.
            Assert.False(methods.Invoke(new CUserFilterSmtpAddressRecipients()));
            Assert.Equal("external", called);
        }
    }
}
