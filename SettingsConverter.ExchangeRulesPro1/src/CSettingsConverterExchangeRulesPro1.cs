using System.IO;

namespace SettingsConverter.ExchangeRulesPro1
{
    public class CSettingsConverterExchangeRulesPro1
    {
        /// <summary>
        /// Another settings file of the same installation: the rules file lies in "Rules" below
        /// the settings folder, the other files in the settings folder itself.
        /// </summary>
        public static string GetSettingsDatFilePat(string strDatFilePath, string strFileName)
        {
            string strRulesFolder = Path.GetDirectoryName(Path.GetFullPath(strDatFilePath));
            return Path.Combine(Path.GetDirectoryName(strRulesFolder), strFileName);
        }
    }
}
