/*
 * Reads and writes the main settings container as a binary file in the Rules subfolder of the root
 * chosen by the folder location. The file holds two objects in order: a settings version, then the
 * container. Loading reads the version first and places it in the shared streaming context data
 * before the container is read. Storing always writes version 1, clears the container's dirty
 * flag, and then generates a new settings change key.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using ER.Shared.Common;
using ER.Shared.Settings;

namespace ExchangeRulesLib
{
    public class CSettingsLoaderLocal
    {
        /// <summary>
        /// The parameterless constructor keeps locationDefault, so the file sits under the product
        /// folder itself.
        /// </summary>
        EnumSettingsFolderLocation m_folderLocation = EnumSettingsFolderLocation.locationDefault;

        public CSettingsLoaderLocal()
        {
        }

        public CSettingsLoaderLocal(EnumSettingsFolderLocation folderLocation)
        {
            m_folderLocation = folderLocation;
        }

        public CSettingsContainer Load()
        {
            return LoadSettings();
        }

        /// <summary>
        /// The change key is generated only after the write succeeds; if StoreSettings throws, no
        /// new key is made.
        /// </summary>
        public void Store(CSettingsContainer settings)
        {
            StoreSettings(settings);

            CSettingsChangeKey key = new CSettingsChangeKey(CProductConfig.ProductName);
            key.GenerateNewKey();
        }

        private CSettingsContainer LoadSettings()
        {
            // A missing or zero-length file yields a new default container rather than an error.
            CSettingsContainer settings = new CSettingsContainer();
            string confFile = GetConfFilePath();

            if (File.Exists(confFile))
            {
                using (FileStream file = new FileStream(confFile, FileMode.Open, FileAccess.Read))
                {
                    if (file.Length > 0)
                    {
                        CSerializationAdditionalData addData = new CSerializationAdditionalData(confFile);
                        BinaryFormatter formatter = new BinaryFormatter(null, new System.Runtime.Serialization.StreamingContext(System.Runtime.Serialization.StreamingContextStates.File, addData));
                        // Simple assembly style matches types by assembly name without the exact
                        // version, so files written by other builds can still be read.
                        formatter.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;
                        // Must be read first, because the stream holds the version ahead of the
                        // container, in the order StoreSettings writes them.
                        CSettingsVersion version = formatter.Deserialize(file) as CSettingsVersion;
                        addData.Version = version;
                        settings = formatter.Deserialize(file) as CSettingsContainer;
                    }
                }
            }

            return settings;
        }

        private void StoreSettings(CSettingsContainer settings)
        {
            string confFile = GetConfFilePath();

            // FileMode.Create truncates any existing file before writing.
            using (FileStream file = new FileStream(confFile, FileMode.Create, FileAccess.ReadWrite))
            {
                CSettingsVersion version = new CSettingsVersion(1);
                CSerializationAdditionalData addData = new CSerializationAdditionalData(confFile, version);
                System.Runtime.Serialization.IFormatter formatter = new BinaryFormatter(null, new System.Runtime.Serialization.StreamingContext(System.Runtime.Serialization.StreamingContextStates.File, addData));
                formatter.Serialize(file, version);
                formatter.Serialize(file, settings);
                file.Flush();
                file.Close();
            }
            // Reached only after both objects are written; an exception leaves the container
            // marked dirty.
            settings.DirtyIndicator.IsDirty = false;
        }

        /// <summary>
        /// Creates the Rules folder as a side effect. Example: with locationExport the result is
        /// &lt;common app data&gt;\&lt;product name&gt;\Export\Rules\ExchangeRules.dat.
        /// </summary>
        public string GetConfFilePath()
        {
            CSettingsRootFolderPath privateFolder = new CSettingsRootFolderPath(m_folderLocation);
            string path = privateFolder.Value;

            path = Path.Combine(path, "Rules");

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

            return Path.Combine(path, "ExchangeRules.dat");
        }
    }
}
