/*
 * Runs second-generation settings through the loader against engine services hosted in-process,
 * then reads back the files those services wrote. StoreSettings writes a settings file, Upload
 * converts and sends it with CConversionExecutor, Check runs the form loader's check steps, and
 * Stored deserializes one file from a service folder. Each test opens CEngineServices in a using
 * block, so the hosts are closed before the written files are asserted. The version test also
 * writes a network configuration under common application data and deletes it in a finally block.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using C2Common;
using C2Common.LogFile;
using EngineServices;
using ER.Configuration;
using ER.Engine.Settings;
using ER.Shared.Settings.Conditions;
using ER.Shared.Settings.Conditions.UserFilters;
using EVVEREL.Serializers;
using Settings;
using Settings.Advanced;
using Settings.Security;
using SettingsConverter;
using SettingsConverter.Loader;
using Xunit;
using server = ER.Settings.Server.Lib;

namespace Backend.Tests
{
    // J16: second-generation settings checked, converted and uploaded to the engine services'
    // stand-ins, hosted here at the loader's stand-alone addresses.
    public class LoaderTests
    {
        /// <summary>
        /// Every CEngineServices in this class listens here, and each is disposed at the end of its
        /// test before the next test opens the same address.
        /// </summary>
        private const string Address = "http://127.0.0.1:18731/";

        /// <summary>
        /// One debug-level log in the temp folder, shared by every executor and every check step
        /// these tests create.
        /// </summary>
        private static readonly IC2LogFile2 Log = new CC2LogFile(Path.Combine(Path.GetTempPath(), "loader-tests.log"), EnumC2LogFileLevel.Debug);

        /// <summary>
        /// Builds a server configuration with one allowed external user and one rule, "Offers",
        /// whose sender-is condition holds an external-user filter. It returns the path that
        /// ConverterTests.StoreSecondGeneration gives back, which Upload and Check then take as
        /// their input file.
        /// </summary>
        private static string StoreSettings()
        {
            server.CConfiguration access = new server.CConfiguration();
            access.AllowedUsers.Add(new server.CSecurityDescExternalUser { UserName = "auditor", UserPassword = "secret" });
            return ConverterTests.StoreSecondGeneration(access, ConverterTests.Rule("Offers", ConverterTests.Condition(new CRuleConditionSenderIs(), new CUserFilterExternalUser())));
        }

        /// <summary>
        /// Reads the file strFileName in strFolder and deserializes it as T, to inspect what a
        /// service stored.
        /// </summary>
        private static T Stored<T>(string strFolder, string strFileName)
        {
            return new CSettingsLoaderT<T>(Path.Combine(strFolder, strFileName)).Load();
        }

        /// <summary>
        /// Builds a new executor with a fresh converter provider for each call. It returns the
        /// executor, so callers can inspect Trace for errors and Result for the converted settings.
        /// </summary>
        private static CConversionExecutor Upload(string strDatFile)
        {
            CConversionExecutor executor = new CConversionExecutor(new CConverterProvider(), Log);
            executor.Proceed(strDatFile);
            return executor;
        }

        [Fact]
        public void SecondGenerationSettingsReachTheEngineServices()
        {
            string strFolder = ConverterTests.NewFolder();
            using (new CEngineServices(strFolder, Address, VersionChecker.GetVersion()))
            {
                // The upload runs while the hosts are open; the file assertions below run only
                // after disposal.
                Assert.False(Upload(StoreSettings()).Trace.ErrorsOccured);
            }

            Assert.Equal("Offers", Stored<RulesSettings>(strFolder, CSettingsStorageService.RulesFile).Rules.Single().Name);
            Assert.True(Stored<AdvancedSettings>(strFolder, CSettingsStorageService.AdvancedSettingsFile).SplitMessages);
            // The allowed external user from StoreSettings is expected to come back as one role
            // whose only member is the user name and whose external password is the user's
            // password.
            SecuritySettings security = Stored<SecuritySettings>(strFolder, CSettingsStorageService.SecuritySettingsFile);
            Assert.True(security.SecurityEnabled);
            Assert.Equal(new[] { "auditor", "secret" }, new[] { security.Roles.Single().Members.Single(), security.Roles.Single().ExternalPassword });
            // Only the existence of the sent-items updater's file is checked, not its content.
            Assert.True(File.Exists(Path.Combine(strFolder, CSentItemsUpdaterService.SettingsFile)));
        }

        /// <summary>
        /// Performs every step in list order and returns the results in that same order, so callers
        /// can compare by position; index 1 is the step that depends on the sent-items updater
        /// host.
        /// </summary>
        private static EnumStepResult[] Check(string strDatFile)
        {
            List<ICheckStep> steps = CFormLoader.CreateSteps(new CSettingsConversion(strDatFile), Log);
            steps.ForEach(step => step.Perform());
            return steps.Select(step => step.Result).ToArray();
        }

        [Fact]
        public void ChecksPassThenWarnOfRulesOnTheServerAndFailWhenAServiceIsDown()
        {
            string strDatFile = StoreSettings();
            using (CEngineServices services = new CEngineServices(ConverterTests.NewFolder(), Address, VersionChecker.GetVersion()))
            {
                // Before any upload, all four steps succeed.
                Assert.Equal(new[] { EnumStepResult.Success, EnumStepResult.Success, EnumStepResult.Success, EnumStepResult.Success }, Check(strDatFile));
                Upload(strDatFile);
                // After one upload, only the third step changes, to Warning: the rules now already
                // exist on the server.
                Assert.Equal(new[] { EnumStepResult.Success, EnumStepResult.Success, EnumStepResult.Warning, EnumStepResult.Success }, Check(strDatFile));
                // Only the sent-items updater host is closed; the other services stay up, and step
                // 1 turns to Failure.
                services.SentItemsUpdaterHost.Close();
                Assert.Equal(EnumStepResult.Failure, Check(strDatFile)[1]);
            }
        }

        [Fact]
        public void AFileNoConverterTakesIsReportedAndNothingConverted()
        {
            // A plain text file that no converter accepts.
            string strFile = Path.Combine(ConverterTests.NewFolder(), "settings.txt");
            File.WriteAllText(strFile, "no settings");

            CConversionExecutor executor = Upload(strFile);

            // No converter took the file, so Result stays null and the trace holds exactly one
            // entry with this comment.
            Assert.Null(executor.Result);
            Assert.Equal("Failed to convert settings from " + strFile, executor.Trace.Single().Comment);
        }

        [Fact]
        public void ServicesAnsweringAnotherVersionArePassedOver()
        {
            const string strOtherAddress = "http://127.0.0.1:18732/";
            // Leaving stand-alone mode makes the loader take its service addresses from this
            // config instead of the default address.
            CNetworkConfig config = new CNetworkConfig { StandAloneMode = false };
            // The other address is listed first for both services, so the loader meets the
            // mismatched host before the matching one. The sent-items updater's address is the
            // base address plus "ER.SentItemsUpdater".
            foreach (string strAddress in new[] { strOtherAddress, Address })
            {
                config.Servers.Add(new CServerDesc { Service = CServiceDescription.DescriptionEngine.Name, Address = strAddress });
                config.Servers.Add(new CServerDesc { Service = CServiceDescription.DescriptionSentItemsUpdate.Name, Address = strAddress + "ER.SentItemsUpdater" });
            }
            // The finally block below deletes this file under common application data, so the
            // non-stand-alone config does not outlast this test.
            new SettingsLoaderT<CNetworkConfig>().Store(CNetworkConfigLoader.RelativePath, config);
            string strOther = ConverterTests.NewFolder(), strFolder = ConverterTests.NewFolder();
            try
            {
                using (new CEngineServices(strOther, strOtherAddress, "2.9.0.0"))
                using (new CEngineServices(strFolder, Address, VersionChecker.GetVersion()))
                {
                    Assert.False(Upload(StoreSettings()).Trace.ErrorsOccured);
                }
            }
            finally
            {
                File.Delete(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), CNetworkConfigLoader.RelativePath));
            }

            // Nothing reached the host that answered with the other version, while the matching
            // host received both the rules and the sent-items settings.
            Assert.Empty(Directory.GetFiles(strOther));
            Assert.Equal("Offers", Stored<RulesSettings>(strFolder, CSettingsStorageService.RulesFile).Rules.Single().Name);
            Assert.True(File.Exists(Path.Combine(strFolder, CSentItemsUpdaterService.SettingsFile)));
        }
    }
}
