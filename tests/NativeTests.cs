/*
 * Exercises the native wrappers end to end: zipping a file and a folder and unpacking them,
 * encoding a string and reading it back, a refused logon, the agent adding a demo marker when
 * unlicensed, and a native error turned into a managed exception. Each test builds its own files
 * in a new folder from ConverterTests.NewFolder.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Agent;
using ER.Native.Lib.Interop;
using ER.Native.Lib.Interop.Licensing;
using ER.Shared.AD;
using ER.Shared.Settings;
using ER.Shared.Settings.Actions;
using EVVEREL.Serializers;
using ExchangeRulesLib;
using Microsoft.Exchange.Data.Transport;
using Xunit;

namespace Backend.Tests
{
    // J18, J19 and J9 through part 014's wrappers over the native library's stand-in, and the agent.
    // Runs in AgentTests' collection: both store the agent's settings file.
    [Collection("Agent settings")]
    public class NativeTests
    {
        [Fact]
        public void FileAndFolderAreZippedAndUnzippedByteIdentical()
        {
            string strRoot = ConverterTests.NewFolder();
            // CreateDirectory makes both source and source/sub; Parent gives back the source
            // folder.
            string strSource = Directory.CreateDirectory(Path.Combine(strRoot, "source", "sub")).Parent.FullName;
            // 70000 bytes following i*7 mod 251, so values range over 0 to 250 and repeat; for
            // example i = 36 gives 252 mod 251 = 1.
            byte[] data = Enumerable.Range(0, 70000).Select(i => (byte)(i * 7 % 251)).ToArray();
            File.WriteAllBytes(Path.Combine(strSource, "data.bin"), data);
            // A non-ASCII file name in a subfolder checks that both names and nesting survive the
            // round trip.
            File.WriteAllText(Path.Combine(strSource, "sub", "Änderung.txt"), "rules");

            CZipper.CompressFile(Path.Combine(strSource, "data.bin"), Path.Combine(strRoot, "file.zip"));
            // A zip made from a single file is unpacked with UncompressDirectory; data.bin then
            // sits directly in the "file" folder.
            CZipper.UncompressDirectory(Path.Combine(strRoot, "file.zip"), Path.Combine(strRoot, "file"));
            CZipper.CompressDirectory(strSource, Path.Combine(strRoot, "folder.zip"));
            CZipper.UncompressDirectory(Path.Combine(strRoot, "folder.zip"), Path.Combine(strRoot, "folder"));

            Assert.Equal(data, File.ReadAllBytes(Path.Combine(strRoot, "file", "data.bin")));
            Assert.Equal(data, File.ReadAllBytes(Path.Combine(strRoot, "folder", "data.bin")));
            Assert.Equal("rules", File.ReadAllText(Path.Combine(strRoot, "folder", "sub", "Änderung.txt")));
        }

        [Fact]
        public void StringIsEncodedAndDecodedAndLogonIsRefused()
        {
            string strEncoded = CRsaEncryption.Encode("pässword 1");

            Assert.DoesNotContain("pässword", strEncoded);
            Assert.Equal("pässword 1", CRsaEncryption.Decode(strEncoded));
            // Refusing the logon surfaces as a Win32Exception carrying the native error code.
            Assert.Equal(1326, Assert.Throws<Win32Exception>(() => CUserLogon.LogonUser("alice", "secret", "EXAMPLE")).NativeErrorCode);
        }

        [Fact]
        public void UnlicensedAgentAddsTheDemoMarkerInEachBodyFormat()
        {
            // The LDAP path points at a loopback port; a rule with a default disclaimer action is
            // then stored as the local settings the agent loads.
            new SettingsLoaderT<Config>().Store(Config.RelativePath, new Config { LdapPath = "LDAP://127.0.0.1:1/DC=example,DC=com" });
            CRuleDesc rule = new CRuleDesc("Demo marker", true);
            rule.Actions.Add(new CRuleActionInsertDisclaimer());
            CSettingsContainer settings = new CSettingsContainer();
            settings.RulesContainer.Add(rule);
            new CSettingsLoaderLocal().Store(settings);
            CAgentFactory factory = new CAgentFactory();

            foreach (string strType in new[] { "text/plain", "text/html", "text/rtf" })
            {
                // The RTF type needs a whole RTF document; the plain and HTML types take the bare
                // word.
                string strBody = strType == "text/rtf" ? @"{\rtf1\ansi{\fonttbl{\f0 Arial;}}\f0 Hello\par}" : "Hello";
                MailItem mailItem = AgentTests.Submit(
                    "From: john.smith@example.com\r\nTo: partner@other.test\r\nSubject: Offer\r\nMIME-Version: 1.0\r\nContent-Type: " + strType + "\r\n\r\n" + strBody + "\r\n", factory).Single();

                // With no license, every one of the three body formats is expected to carry the
                // demo marker.
                Assert.Contains("Disclaimer added by", AgentTests.Body(mailItem));
            }
            // An unlicensed context refuses to add a licensed user, and online activation throws.
            Assert.False(factory.Context.LicensedUsers.AddUser(new UserAddress("alice.brown@example.com", "CN=Alice Brown,DC=example,DC=com", UserAddress.EnumAddressType.EA_RECIPIENT, UserAddress.EnumUserLocation.ULOC_INTERNAL), null));
            Assert.Throws<InvalidOperationException>(() => CLicensing.ActivateLicenseOnline("ABCDE-FGHIJ-KLMNO-PQRST"));
        }

        [Fact]
        public void NativeErrorBecomesTheWrappersException()
        {
            string strMissing = Path.Combine(ConverterTests.NewFolder(), "missing");

            // Assert.Throws matches the exact type, so the wrapper must throw a plain Exception
            // whose message names the missing folder.
            Exception ex = Assert.Throws<Exception>(() => CZipper.CompressDirectory(strMissing, strMissing + ".zip"));

            Assert.Equal("The folder '" + strMissing + "' does not exist.", ex.Message);
        }
    }
}
