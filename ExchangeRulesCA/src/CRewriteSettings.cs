/*
 * Installer custom action that shows a progress message, then has the converter update settings
 * kept under the machine-wide application data folder, with MSILog carrying the converter's
 * messages into the installer log. Any exception is logged in full and turned into a Failure
 * result.
 */
using System;
using System.IO;

using WixToolset.Dtf.WindowsInstaller;
using ER.Converter;
using System.Runtime.Versioning;
using EVVEREL.Interop;
using EVVEREL.Serializers;
using Agent;

namespace ExchangeRulesCA
{
    public class CRewriteSettings
    {
        [CustomAction]
        public static ActionResult RewriteRulesSettings(Session session)
        {
            try
            {
                // Field 0 of the record holds the text shown as ActionData progress, and the using
                // block disposes the record once the message is sent.
                using (Record record = new Record(0))
                {
                    record.SetString(0, "Updating rules...");
                    session.Message(InstallMessage.ActionData, record);
                }

                Converter conv = new Converter();
                string dataFolder = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "CalneLia Exchange Rules");
                conv.UpdateSettings(dataFolder, new MSILog(session));

                return ActionResult.Success;
            }
            catch (Exception ex)
            {
                session.Log("Conversion failed. Error: " + ex.ToString());

                return ActionResult.Failure;
            }
        }
    }
}
