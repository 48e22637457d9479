/*
 * Persists two binary files for notifications. The recipient filter collection lives in the
 * product folder under common application data, and the sent-notification state lives in a folder
 * the caller passes in. A load returns a new default object when its file is absent, and a store
 * overwrites the whole file. Unlike the main settings loader, each file holds one object with no
 * version header, and the streaming context carries no extra data.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using ER.Shared.Settings.Conditions.UserFilters;
using ER.Shared.Common;

namespace ExchangeRulesLib
{
    public class CSettingsNotificationsLoaderLocal
    {
        /// <summary>
        /// Falls back to the empty collection when the file is missing, is empty, or deserializes
        /// to another type, through the ?? below.
        /// </summary>
        public CUserFilterWithSmtpEmailsCollection LoadRecipients()
        {
            CUserFilterWithSmtpEmailsCollection settings = new CUserFilterWithSmtpEmailsCollection();
            string path = GetNotificationRecipientsFilePath();

            if (File.Exists(path))
            {
                using (FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    if (file.Length > 0)
                    {
                        BinaryFormatter formatter = new BinaryFormatter(null, new System.Runtime.Serialization.StreamingContext(System.Runtime.Serialization.StreamingContextStates.File));
                        formatter.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;
                        settings = formatter.Deserialize(file) as CUserFilterWithSmtpEmailsCollection ?? settings;
                    }
                }
            }
            // Replaced on every path, so a collection returned from here starts clean whether it
            // came from disk or is the empty default.
            settings.DirtyIndicator = new CDirtyIndicator();
            return settings;
        }

        public void StoreRecipients(CUserFilterWithSmtpEmailsCollection settings)
        {
            string path = GetNotificationRecipientsFilePath();

            using (FileStream file = new FileStream(path, FileMode.Create, FileAccess.ReadWrite))
            {
                System.Runtime.Serialization.IFormatter formatter = new BinaryFormatter(null, new System.Runtime.Serialization.StreamingContext(System.Runtime.Serialization.StreamingContextStates.File));
                formatter.Serialize(file, settings);
                file.Flush();
                file.Close();
            }
            // The indicator is settable, so it may be null here; the flag is cleared only after
            // the file has been written.
            if (settings.DirtyIndicator != null)
            {
                settings.DirtyIndicator.IsDirty = false;
            }
        }

        /// <summary>
        /// A missing file gives a default object with every reminder flag false; otherwise whatever
        /// the file deserializes to is returned.
        /// </summary>
        public CSettingsNotificationsSentSettings LoadSentSettings(string workingDirPath)
        {
            CSettingsNotificationsSentSettings settings = new CSettingsNotificationsSentSettings();
            string path = GetNotificationSentSettingsFilePath(workingDirPath);

            if (File.Exists(path))
            {
                using (FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    BinaryFormatter formatter = new BinaryFormatter(null, new System.Runtime.Serialization.StreamingContext(System.Runtime.Serialization.StreamingContextStates.File));
                    formatter.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;
                    settings = formatter.Deserialize(file) as CSettingsNotificationsSentSettings;
                }
            }
            return settings;
        }

        /// <summary>
        /// The folder is created if needed, and then the file is rewritten from scratch.
        /// </summary>
        public void StoreSentSettings(CSettingsNotificationsSentSettings settings, string woringFolderPath)
        {
            string path = GetNotificationSentSettingsFilePath(woringFolderPath);

            using (FileStream file = new FileStream(path, FileMode.Create, FileAccess.ReadWrite))
            {
                System.Runtime.Serialization.IFormatter formatter = new BinaryFormatter(null, new System.Runtime.Serialization.StreamingContext(System.Runtime.Serialization.StreamingContextStates.File));
                formatter.Serialize(file, settings);
                file.Flush();
                file.Close();
            }
        }

        /// <summary>
        /// Resolves to the same folder that CSettingsRootFolderPath gives for locationDefault, but
        /// builds the path itself. The folder is created on demand, and a failure is wrapped with
        /// the localized message and the original exception as inner.
        /// </summary>
        private string GetNotificationRecipientsFilePath()
        {
            string programDataDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string path = Path.Combine(programDataDir, CProductConfig.ProductName);
            if (!Directory.Exists(path))
            {
                try
                {
                    Directory.CreateDirectory(path);
                }
                catch (Exception exc)
                {
                    throw new Exception(String.Format(Properties.Resources.IDS_FAILED_TO_CREATE_DIRECTORY, path), exc);
                }
            }

            return Path.Combine(path, "ExchangeRulesNotificationsRecipients.dat");
        }

        /// <summary>
        /// The caller's folder is created if absent, so a bad path surfaces here as the wrapped
        /// exception rather than later when the file is opened.
        /// </summary>
        private string GetNotificationSentSettingsFilePath(string workingFolderPath)
        {
            string path = workingFolderPath;
            if (!Directory.Exists(path))
            {
                try
                {
                    Directory.CreateDirectory(path);
                }
                catch (Exception exc)
                {
                    throw new Exception(String.Format(Properties.Resources.IDS_FAILED_TO_CREATE_DIRECTORY, path), exc);
                }
            }

            return Path.Combine(path, "ExchangeRulesNotificationsSentSettings.dat");
        }
    }
}
