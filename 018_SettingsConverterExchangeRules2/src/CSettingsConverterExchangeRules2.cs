using SettingsConverter.Common;
using System;
using System.Text;
using SettingsConverter.Common.Extensions;
using SettingsConverter.ExchangeRulesPro1;
using SettingsConverter.ExchangeRulesPro1.Extensions;
using SettingsConverter.ExchangeRules2.Extensions;
using Legacy26 = Legacy.Version26;
using Legacy29 = Legacy.Version29;
using Settings = ER.Shared.Settings;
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
        public override CConversionResult Proceed(
			string strDatFilePath, 
			CConversionTrace trace,
			C2Common.LogFile.IC2LogFile2 log)
        {
	        log.LogInfoMessage("Proceeding ER 2 conversion");

			strDatFilePath = GetUncompressedDataFilePath(strDatFilePath);

			Legacy.CSettingsContainer oldSettings = null;
            using (FileStream fs = new FileStream(strDatFilePath, FileMode.Open, FileAccess.Read))
            {
                if (fs.Length == 0)
                    return null;

                Settings.CSerializationAdditionalData serializationData =
                    new Settings.CSerializationAdditionalData(strDatFilePath);

                //чтение без инфы о версии (для корректной работы бридеров и серриализаторов)
                BinaryFormatter bf = new BinaryFormatter(null, new StreamingContext(StreamingContextStates.File, serializationData))
                {
                    AssemblyFormat = FormatterAssemblyStyle.Simple,
                    Binder = new CSerializationLegacyBinder(),
                };

                global::Common.CSettingsVersion version = bf.Deserialize(fs) as global::Common.CSettingsVersion;
                serializationData.Version = version;

                oldSettings = bf.Deserialize(fs) as Legacy.CSettingsContainer;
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
            foreach (Settings.CRuleDesc rule in oldSettings.RulesContainer)
                try
                {
                    newSettings.Rules.Add(ConvertRule(rule));

                    trace.Add(new CConversionTraceItem(rule.Name));
                }
                catch (Exception ex)
                {
                    trace.Add(new CConversionTraceItem(rule.Name, ex.Message, EnumConversionResultState.Failed));

                    log.LogException(ex);
                }

			// oconvert secuirity settings if possible
            var secuiritySettings = (Legacy26.Security.RulesSecuritySettings)null;

	        var settingsServerDatFilePath = CSettingsConverterExchangeRulesPro1.GetSettingsDatFilePat(
				strDatFilePath, "ExchangeRulesSettingsServer.dat");

	        var converter = new CSecuritySettingsConverterExchangeRules2();
			if (converter.CanConvert(settingsServerDatFilePath))
			{
				try
				{
					secuiritySettings = converter.Proceed(settingsServerDatFilePath, trace);
					trace.Add(new CConversionTraceItem("Rules access rights settings"));
				}
				catch (Exception ex)
				{
					secuiritySettings = null;
					trace.Add(new CConversionTraceItem("Rules access rights settings", ex.Message, EnumConversionResultState.Failed));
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

        public override bool CanConvert(string strDatFilePath)
        {
            try
            {
                if (File.Exists(strDatFilePath) == false)
                    return false;

                strDatFilePath = GetUncompressedDataFilePath(strDatFilePath);

                using (FileStream fs = new FileStream(strDatFilePath, FileMode.Open, FileAccess.Read))
                {
                    if (fs.Length == 0)
                        return false;

                    Settings.CSerializationAdditionalData serializationData =
                        new Settings.CSerializationAdditionalData(strDatFilePath);

                    //чтение без инфы о версии (для корректной работы бридеров и серриализаторов)
                    BinaryFormatter bf = new BinaryFormatter(null, new StreamingContext(StreamingContextStates.File, serializationData))
                    {
                        AssemblyFormat = FormatterAssemblyStyle.Simple,
                        Binder = new global::Common.CSerializationLegacyVersionBinder(),
                    };

                    var isupportedVersion = bf.Deserialize(fs) as global::Common.CSettingsVersion;
                    if (isupportedVersion.VersionNumber != 1)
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

            if (Path.GetExtension(strDatFilePath).ToLower() != ".ersaf")
            {
                return strDatFilePath;
            }

            var directoryInfo = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            if (Directory.Exists(directoryInfo)) Directory.Delete(directoryInfo, true);
            Directory.CreateDirectory(directoryInfo);
            CZip.C2UncompressDirectory(directoryInfo, strDatFilePath);
            return Path.Combine(directoryInfo, "Rules\\ExchangeRules.dat");
        }

        #endregion
    }
}
