/*
 * Maps a folder location to a directory under the product folder in common application data, and
 * creates that directory on every read if it is missing.
 */
using System;
using System.IO;
using ER.Shared.Common;

namespace ExchangeRulesLib
{
    public class CSettingsRootFolderPath
    {
        EnumSettingsFolderLocation m_folderLocation;

        public CSettingsRootFolderPath(EnumSettingsFolderLocation folderLocation)
        {
            m_folderLocation = folderLocation;
        }

        public string Value
        {
            get
            {
            string programDataDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string path = Path.Combine(programDataDir, CProductConfig.ProductName);
            // locationDefault has no case, so it resolves to the product folder itself. The other
            // three locations each add one subfolder; for example, locationImport gives <common
            // app data>\<product name>\Import.
            switch (m_folderLocation)
            {
                case EnumSettingsFolderLocation.locationExport:
                    path = Path.Combine(path, "Export");
                    break;
                case EnumSettingsFolderLocation.locationImport:
                    path = Path.Combine(path, "Import");
                    break;
                case EnumSettingsFolderLocation.locationRemoteAccess:
                    path = Path.Combine(path, "RemoteAccess");
                    break;
            }

            // Runs on every read of Value; a failure becomes an Exception with the localized
            // message and the original as inner exception.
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
            return path;
            }
        }
    }
}
