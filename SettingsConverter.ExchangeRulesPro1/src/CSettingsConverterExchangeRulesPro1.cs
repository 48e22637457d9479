using System;
using System.IO;
using C2Common.LogFile;
using SettingsConverter.Common;

namespace SettingsConverter.ExchangeRulesPro1
{
    /// <summary>
    /// Settings of the Pro 1 product. Their format is not known here, so no file is taken for
    /// them: CanConvert refuses every file and the converter provider goes on to the next one.
    /// </summary>
    public class CSettingsConverterExchangeRulesPro1 : CSettingsConverter
    {
        public CSettingsConverterExchangeRulesPro1()
            : base(new CAssemblyResolver())
        {
        }

        public override bool CanConvert(string strDatFilePath)
        {
            return false;
        }

        public override CConversionResult Proceed(string strDatFilePath, CConversionTrace trace, IC2LogFile2 log)
        {
            throw new NotSupportedException("The settings format of " + strDatFilePath + " is not supported");
        }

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

    /// <summary>
    /// Pro 1 settings exported to a file of their own; not known here either.
    /// </summary>
    public class CSettingsConverterExchangeRulesPro1Erd : CSettingsConverterExchangeRulesPro1
    {
    }

    /// <summary>
    /// The Pro 1 product's phrases; their format is not known here, so no file is taken.
    /// </summary>
    public class CPhrasesConverterExchangeRulesPro1 : IPhrasesConverter
    {
        public bool CanConvert(string strDatFilePath)
        {
            return false;
        }
    }

    public class CPhrasesConverterExchangeRulesPro1Erd : CPhrasesConverterExchangeRulesPro1
    {
    }
}
