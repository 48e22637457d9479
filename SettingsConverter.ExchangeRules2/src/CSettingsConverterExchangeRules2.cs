/*
 * Converts a rules data file, either a plain .dat file or an .ersaf archive, into a
 * CConversionResult. The result holds engine rules, sent-items updater settings, advanced settings
 * and, when a sibling ExchangeRulesSettingsServer.dat can be read, rule access rights. The data
 * stream holds a CSettingsVersion header followed by a CSettingsContainer. CanConvert reads only
 * the header and accepts version 1. Proceed reads both objects and stores the version in the
 * serialization context before it reads the container. Each rule and the security settings are
 * converted under their own try/catch, so one failure is written to the trace and the log, and the
 * rest of the conversion still finishes.
 */
using SettingsConverter.Common;
using System;
using System.Text;
using SettingsConverter.Common.Extensions;
using SettingsConverter.ExchangeRulesPro1;
using SettingsConverter.ExchangeRules1.Extensions;
using SettingsConverter.ExchangeRules2.Extensions;
using ER.Native.Lib.Interop;
using Legacy26 = Legacy.Version26;
using Legacy29 = Legacy.Version29;
using Shared = ER.Shared.Settings;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

namespace SettingsConverter.ExchangeRules2
{
    public partial class CSettingsConverterExchangeRules2 : CSettingsConverter
    {
        #region Constructors

        public CSettingsConverterExchangeRules2()
            : base(new CAssemblyResolver())
        {

        }

        #endregion

        #region Public methods
        /// <summary>
        /// Returns null when the data file is empty or its second object is not a
        /// CSettingsContainer; otherwise it always returns a result, and SecuritySettings may be
        /// null.
        /// </summary>
        public override CConversionResult Proceed(
			string strDatFilePath, 
			CConversionTrace trace,
			C2Common.LogFile.IC2LogFile2 log)
        {
	        log.LogInfoMessage("Proceeding ER 2 conversion");

			// For an .ersaf archive, the path is swapped for the unpacked data file, so every
			// later step, including the lookup of the server file, works inside the temporary
			// directory.
			strDatFilePath = GetUncompressedDataFilePath(strDatFilePath);

			ExchangeRulesLib.CSettingsContainer oldSettings = null;
            using (FileStream fs = new FileStream(strDatFilePath, FileMode.Open, FileAccess.Read))
            {
                if (fs.Length == 0)
                    return null;

                // This object reaches the objects being deserialized through
                // StreamingContext.Context, which gives them the file path and, after the header
                // is read, the version.
                Shared.CSerializationAdditionalData serializationData =
                    new Shared.CSerializationAdditionalData(strDatFilePath);

                //чтение без инфы о версии (для корректной работы бридеров и серриализаторов)
                BinaryFormatter bf = new BinaryFormatter(null, new StreamingContext(StreamingContextStates.File, serializationData))
                {
                    AssemblyFormat = FormatterAssemblyStyle.Simple,
                    Binder = new CSerializationLegacyBinder(),
                };

                ER.Shared.Common.CSettingsVersion version = bf.Deserialize(fs) as ER.Shared.Common.CSettingsVersion;
                // The version is set between the two reads so that the container's deserialization
                // can see it. It is null if the header was not a CSettingsVersion.
                serializationData.Version = version;

                oldSettings = bf.Deserialize(fs) as ExchangeRulesLib.CSettingsContainer;
            }

            if (oldSettings == null)
                return null;

            /////////////////////////
            /// Update RuleSettings
            //////////////////////////
            CSettings newSettings = new CSettings();

            //конвертим SentItemsUpdate
            var updaterSetting = oldSettings.SentItemsUpdate.Convert();

            //конвертим настройки "разное"
            var advSettings = oldSettings.AdvancedSettings.Convert();

            //конвертим правила
            foreach (Shared.CRuleDesc rule in oldSettings.RulesContainer)
                try
                {
                    // A successful rule gets a plain trace item with its name. A rule whose
                    // conversion throws is left out, traced as an Error with the exception
                    // message, and logged, and the loop goes on with the next rule.
                    newSettings.Rules.Add(ConvertRule(rule));

                    trace.Add(new CConversionTraceItem(rule.Name));
                }
                catch (Exception ex)
                {
                    trace.Add(new CConversionTraceItem(rule.Name, ex.Message, EnumConversionResultState.Error));

                    log.LogException(ex);
                }

			// oconvert secuirity settings if possible
            var secuiritySettings = (Legacy26.Security.RulesSecuritySettings)null;

	        // The server file is looked up relative to strDatFilePath, which for archive input is
	        // the unpacked path by now.
	        var settingsServerDatFilePath = CSettingsConverterExchangeRulesPro1.GetSettingsDatFilePat(
				strDatFilePath, "ExchangeRulesSettingsServer.dat");

	        var converter = new CSecuritySettingsConverterExchangeRules2();
			// CanConvert deserializes the server file, and Proceed deserializes it again. When
			// CanConvert is false, the security settings stay null and no trace item is added.
			if (converter.CanConvert(settingsServerDatFilePath))
			{
				try
				{
					secuiritySettings = converter.Proceed(settingsServerDatFilePath, trace);
					trace.Add(new CConversionTraceItem("Rules access rights settings"));
				}
				catch (Exception ex)
				{
					// A failure here drops only the access rights; the rules and other settings
					// are still returned.
					secuiritySettings = null;
					trace.Add(new CConversionTraceItem("Rules access rights settings", ex.Message, EnumConversionResultState.Error));
					log.LogException(ex, "Access rights converting error");
				}
			}

            CConversionResult result = new CConversionResult();
            {
                result.EngineSettings = newSettings;
                result.SentItemsUpdaterSettings = updaterSetting;
                result.AdvancedSettings = advSettings;
	            result.SecuritySettings = secuiritySettings;
            }

	        log.LogInfoMessage("Finished ER 2 conversion");
            
            return result;
        }

        /// <summary>
        /// Any exception gives false. For example, if the first object is not a CSettingsVersion,
        /// reading its Version throws and the catch returns false.
        /// </summary>
        public override bool CanConvert(string strDatFilePath)
        {
            try
            {
                if (File.Exists(strDatFilePath) == false)
                    return false;

                // For an .ersaf file, each call unpacks the archive into a fresh temporary
                // directory, so CanConvert followed by Proceed unpacks it twice.
                strDatFilePath = GetUncompressedDataFilePath(strDatFilePath);

                using (FileStream fs = new FileStream(strDatFilePath, FileMode.Open, FileAccess.Read))
                {
                    if (fs.Length == 0)
                        return false;

                    Shared.CSerializationAdditionalData serializationData =
                        new Shared.CSerializationAdditionalData(strDatFilePath);

                    //чтение без инфы о версии (для корректной работы бридеров и серриализаторов)
                    BinaryFormatter bf = new BinaryFormatter(null, new StreamingContext(StreamingContextStates.File, serializationData))
                    {
                        AssemblyFormat = FormatterAssemblyStyle.Simple,
                        Binder = new ER.Shared.Common.CSerializationLegacyVersionBinder(),
                    };

                    // Only the header is read here, and it uses CSerializationLegacyVersionBinder,
                    // while Proceed reads both objects with CSerializationLegacyBinder.
                    var version = bf.Deserialize(fs) as ER.Shared.Common.CSettingsVersion;
                    if (version.Version != 1)
                        return false;
                }

                return true;
            }
            catch
            {
            }

            return false;
        }
        #endregion

        #region Private methods

        private string GetUncompressedDataFilePath(string strDatFilePath)
        {

            // The extension is lowercased before the comparison, so "Rules.ERSAF" is unpacked too.
            // Any other extension returns the path unchanged.
            if (Path.GetExtension(strDatFilePath).ToLower() != ".ersaf")
            {
                return strDatFilePath;
            }

            var strTempDirPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // Deleting a leftover directory with the same random name makes sure the archive is
            // unpacked into an empty directory.
            if (Directory.Exists(strTempDirPath)) Directory.Delete(strTempDirPath, true);
            Directory.CreateDirectory(strTempDirPath);
            CZipper.UncompressDirectory(strDatFilePath, strTempDirPath);
            // The returned path follows the layout inside the archive. If the archive has no
            // Rules\ExchangeRules.dat, opening the file in Proceed or CanConvert throws.
            return Path.Combine(strTempDirPath, "Rules\\ExchangeRules.dat");
        }

        #endregion
    }
}
