/*
 * Reads a server security data file and turns its stored configuration into Legacy26
 * RulesSecuritySettings. The stream holds two serialized objects: a header, which is read and
 * thrown away, and then the server.CConfiguration. CanConvert runs the same read as Proceed and
 * answers false on any exception, so a file passes only if both objects deserialize and the second
 * has the expected type.
 */
using System;
using Legacy26 = Legacy.Version26;
using SettingsConverter.Common;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using SettingsConverter.ExchangeRules2.Extensions;
using server = ER.Settings.Server.Lib;

namespace SettingsConverter.ExchangeRules2
{
    class CSecuritySettingsConverterExchangeRules2 : CSecuritySettingsConverter
    {
        public CSecuritySettingsConverterExchangeRules2()
            : base(new CAssemblyResolver())
        {

        }

        /// <summary>
        /// Exceptions from opening or deserializing the file are not caught here, so they reach the
        /// caller.
        /// </summary>
        public override Legacy26.Security.RulesSecuritySettings Proceed(string strDatFilePath, CConversionTrace trace)
        {
            return DeserializeSettings(strDatFilePath).Convert(trace);
        }

        public override bool CanConvert(string strDatFilePath)
        {
            try
            {
                if (File.Exists(strDatFilePath) == false)
                    return false;

                return DeserializeSettings(strDatFilePath) != null;
            }
            catch (Exception)
            {
            }

            return false;
        }

        #region private methods
        server.CConfiguration DeserializeSettings(string strDatFilePath)
        {
            using (FileStream fs = new FileStream(strDatFilePath, FileMode.Open, FileAccess.Read))
            {
                // An empty file gives null before the formatter reads anything, so CanConvert
                // reports false.
                if (fs.Length <= 0)
                    return null;

                //чтение без инфы о версии (для корректной работы бридеров и серриализаторов)
                BinaryFormatter bf = new BinaryFormatter(null, new StreamingContext(StreamingContextStates.File, null))
                {
                    AssemblyFormat = FormatterAssemblyStyle.Simple,
                    Binder = new ER.Shared.Common.CSerializationLegacyVersionBinder(),
                };

                // The header object is discarded, but this read must come first so that the stream
                // is positioned at the configuration object.
                bf.Deserialize(fs);

                // The second object is resolved with CSerializationLegacyBinder instead of the
                // version binder that was used for the header.
                bf.Binder = new CSerializationLegacyBinder();
                // A second object of another type yields null here instead of an exception.
                return bf.Deserialize(fs) as server.CConfiguration;
            }
        }
        #endregion
    }

}
