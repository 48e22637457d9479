/*
 * Runs the installer's custom actions with a Session built on a log writer and checks their effect
 * on files under the common application data folder. The actions move the old agent's LDAP path
 * into Agent.xml, leave an existing Agent.xml alone, skip when no old installation is set, rewrite
 * rules security into the newer security settings, hand the help URL to the link opener, and parse
 * old config values leniently. The class shares a collection with the agent tests because both
 * write the same Agent.xml, and xUnit does not run tests of one collection in parallel.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Agent;
using ER.Engine.Settings;
using EVVEREL.Serializers;
using ExchangeRulesCA;
using Legacy.Version26.Security;
using Settings.Security;
using WixToolset.Dtf.WindowsInstaller;
using Xunit;

namespace Backend.Tests
{
    // J17: the installer's custom actions through the DTF stand-in's session; they share
    // Config/Agent.xml with the agent tests.
    [Collection("Agent settings")]
    public class InstallerTests
    {
        /// <summary>
        /// The rules security files, old and new, are read and written in this folder.
        /// </summary>
        private static readonly string DataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "CalneLia Exchange Rules");

        private static readonly string AgentXml = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Config.RelativePath);

        // The old agent's folder: its assembly and the .config beside it, holding its settings.
        private static Session OldInstallation(StringWriter log, string strLdapPath)
        {
            // The old installation's folder gets an empty agent assembly and its .config. The
            // action finds this folder through the OLDINSTALLATIONPATH session property.
            string strFolder = ConverterTests.NewFolder();
            File.WriteAllText(Path.Combine(strFolder, "CalneLia.ER.Agent.dll"), string.Empty);
            // The .config follows the .NET applicationSettings layout, with one string setting,
            // LdapPath, under the Agent.Properties.Settings section.
            File.WriteAllText(Path.Combine(strFolder, "CalneLia.ER.Agent.dll.config"),
                "<configuration><configSections><sectionGroup name=\"applicationSettings\" type=\"System.Configuration.ApplicationSettingsGroup, System\">" +
                "<section name=\"Agent.Properties.Settings\" type=\"System.Configuration.ClientSettingsSection, System\" /></sectionGroup></configSections>" +
                "<applicationSettings><Agent.Properties.Settings><setting name=\"LdapPath\" serializeAs=\"String\"><value>" + strLdapPath +
                "</value></setting></Agent.Properties.Settings></applicationSettings></configuration>");
            Session session = new Session(log);
            session["OLDINSTALLATIONPATH"] = strFolder;
            return session;
        }

        [Fact]
        public void OldConfigValuesLandInAgentXml()
        {
            // Agent.xml is deleted first because the action leaves an existing file untouched, as
            // the next test shows.
            File.Delete(AgentXml);

            Assert.Equal(ActionResult.Success, CustomActions.RewriteAppConfig(OldInstallation(new StringWriter(), "LDAP://old.example.com/DC=example,DC=com")));
            Assert.Equal("LDAP://old.example.com/DC=example,DC=com", Config.Load().LdapPath);
        }

        [Fact]
        public void ExistingAgentXmlIsLeftAlone()
        {
            // A new-style Agent.xml already exists, so the action still returns Success but keeps
            // the new LDAP path.
            new SettingsLoaderT<Config>().Store(Config.RelativePath, new Config { LdapPath = "LDAP://new.example.com" });

            Assert.Equal(ActionResult.Success, CustomActions.RewriteAppConfig(OldInstallation(new StringWriter(), "LDAP://old.example.com")));
            Assert.Equal("LDAP://new.example.com", Config.Load().LdapPath);
        }

        [Fact]
        public void NoOldInstallationIsLoggedAndSkipped()
        {
            StringWriter log = new StringWriter();

            // Without OLDINSTALLATIONPATH the action skips the remaining actions and logs a
            // not-found line.
            Assert.Equal(ActionResult.SkipRemainingActions, CustomActions.RewriteAppConfig(new Session(log)));
            Assert.Contains("CalneLia Exchange Rules Service not found.", log.ToString());
        }

        [Fact]
        public void RulesSettingsInTheDataFolderAreBroughtUpToDate()
        {
            SecurityDescExternalUser auditor = new SecurityDescExternalUser("auditor", "secret") { Rights = new UserAccessRights { CanManageSecurity = true } };
            auditor.Rights.CustomRulesRights.Add(new RuleAccessRights("rule-1") { CanEdit = true });
            Directory.CreateDirectory(DataFolder);
            // The old-format RulesSecurity.xml holds one external user with rights on one rule.
            new CSettingsLoaderT<RulesSecuritySettings>(Path.Combine(DataFolder, "RulesSecurity.xml")).Store(new RulesSecuritySettings { SecurityEnabled = true, AllowedUsers = new SecurityDescList { auditor } });
            StringWriter log = new StringWriter();

            Assert.Equal(ActionResult.Success, CRewriteSettings.RewriteRulesSettings(new Session(log)));
            // The new file is deleted straight after loading so that later runs start from the old
            // format alone.
            SecuritySettings settings = new CSettingsLoaderT<SecuritySettings>(Path.Combine(DataFolder, "SecuritySettings.xml")).Load();
            File.Delete(Path.Combine(DataFolder, "SecuritySettings.xml"));
            SecurityRole role = settings.Roles.Single();
            // Each old user becomes a role with the same rights, the user's name as its member and
            // the password kept as ExternalPassword. The old file is removed afterwards.
            Assert.True(settings.SecurityEnabled && role.CanManageSecurity && role.RulesRights.Single().CanEdit);
            Assert.Equal(new[] { "auditor" }, role.Members);
            Assert.Equal("secret", role.ExternalPassword);
            Assert.False(File.Exists(Path.Combine(DataFolder, "RulesSecurity.xml")));
            Assert.Contains("Updating rules...", log.ToString());
        }

        [Fact]
        public void LinkOpenerIsHandedTheUrl()
        {
            // a stand-in xdg-open first on PATH records what it is handed
            string strFolder = ConverterTests.NewFolder();
            // The script writes its first argument unchanged to a file named after itself plus
            // ".url". printf %s keeps the spaces, ampersand and hash as they are.
            File.WriteAllText(Path.Combine(strFolder, "xdg-open"), "#!/bin/sh\nprintf %s \"$1\" > \"$0.url\"\n");
            Process.Start("chmod", "+x \"" + Path.Combine(strFolder, "xdg-open") + "\"").WaitForExit();
            string strPath = Environment.GetEnvironmentVariable("PATH");
            // The folder is put first with a ':' separator, so the action finds this script before
            // any other xdg-open. This relies on a Unix-like system with sh and chmod.
            Environment.SetEnvironmentVariable("PATH", strFolder + ":" + strPath);
            Session session = new Session(new StringWriter());
            session["HELPURL"] = "https://example.com/help?topic=setup&lang=en#step 2";
            try
            {
                Assert.Equal(ActionResult.Success, CustomActions.HelplHyperLinkNavigator(session));
            }
            finally
            {
                // PATH is restored in finally even when the action throws.
                Environment.SetEnvironmentVariable("PATH", strPath);
            }

            string strUrlFile = Path.Combine(strFolder, "xdg-open.url");
            // The opener may finish after the action returns, so the test polls up to 100 times at
            // 100 ms intervals, about ten seconds, for the file.
            for (int i = 0; i < 100 && !File.Exists(strUrlFile); i++)
                Thread.Sleep(100);
            // The URL must arrive as one argument, spaces and '#' included.
            Assert.Equal(session["HELPURL"], File.ReadAllText(strUrlFile));
        }

        // Config's own values are strings; a Config with a value of each other type the
        // rewrite converts.
        private class TypedConfig : Config
        {
            public bool Enabled { get; set; }

            public int Count { get; set; }

            public long Size { get; set; }
        }

        [Fact]
        public void OldNumbersThatDoNotParseBecomeZero()
        {
            TypedConfig config = new TypedConfig { Count = 5, Size = 7 };
            // "True" parses to true. "99999999999" is larger than int.MaxValue (2147483647), so
            // Count becomes 0 instead of keeping 5. "abc" does not parse as long, so Size goes
            // from 7 to 0.
            Dictionary<string, object> values = new Dictionary<string, object> { { "Enabled", "True" }, { "Count", "99999999999" }, { "Size", "abc" } };

            // RewriteOldConfig is private and static and is reached by reflection with the target
            // object and a name-to-value map. Renaming it or changing its parameters breaks this
            // test at run time, not at compile time.
            typeof(CustomActions).GetMethod("RewriteOldConfig", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { config, values });

            Assert.True(config.Enabled);
            Assert.Equal(0, config.Count);
            Assert.Equal(0L, config.Size);
        }
    }
}
