using C2Common.LogFile;

namespace SettingsConverter.Common
{
    /// <summary>
    /// Converts the settings of an older product into the current format.
    /// </summary>
    public interface ISettingsConverter
    {
        /// <summary>
        /// Whether the file holds settings this converter reads.
        /// </summary>
        bool CanConvert(string strDatFilePath);

        CConversionResult Proceed(string strDatFilePath, CConversionTrace trace, IC2LogFile2 log);
    }

    /// <summary>
    /// Converts the phrases (keywords) of an older product.
    /// </summary>
    public interface IPhrasesConverter
    {
        bool CanConvert(string strDatFilePath);
    }

    /// <summary>
    /// Base of the converters; the resolver they are made with lets the old settings'
    /// assemblies be found.
    /// </summary>
    public abstract class CSettingsConverter : ISettingsConverter
    {
        protected CSettingsConverter(CAssemblyResolver resolver)
        {
        }

        public abstract bool CanConvert(string strDatFilePath);

        public abstract CConversionResult Proceed(string strDatFilePath, CConversionTrace trace, IC2LogFile2 log);
    }

    /// <summary>
    /// Base of the converters of an older product's access rights.
    /// </summary>
    public abstract class CSecuritySettingsConverter
    {
        protected CSecuritySettingsConverter(CAssemblyResolver resolver)
        {
        }

        public abstract bool CanConvert(string strDatFilePath);

        public abstract Legacy.Version26.Security.RulesSecuritySettings Proceed(string strDatFilePath, CConversionTrace trace);
    }
}
