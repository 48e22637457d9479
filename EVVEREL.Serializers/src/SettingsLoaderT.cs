using System;
using System.IO;

namespace EVVEREL.Serializers
{
    /// <summary>
    /// Loads and stores settings of type T as XML through CXmlSettingsLoader. A relative path is
    /// taken below the common application data folder.
    /// </summary>
    public class SettingsLoaderT<T> where T : new()
    {
        /// <summary>
        /// New settings when the file is missing or unreadable, unless bThrowIfMissing.
        /// </summary>
        public T Load(string strPath, bool bThrowIfMissing)
        {
            string strFilePath = FullPath(strPath);
            if (bThrowIfMissing && !File.Exists(strFilePath))
            {
                throw new FileNotFoundException("Settings file not found.", strFilePath);
            }
            return new CXmlSettingsLoader(strFilePath).Load(() => new T());
        }

        public void Store(string strPath, T settings)
        {
            string strFilePath = FullPath(strPath);
            Directory.CreateDirectory(Path.GetDirectoryName(strFilePath));
            new CXmlSettingsLoader(strFilePath).Store(settings);
        }

        private static string FullPath(string strPath)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), strPath);
        }
    }
}
