/*
 * Keeps a change key in a file in the common application data folder, under a subfolder named by
 * the product, so that separate instances reading the same file can tell when settings were
 * changed. The constructor loads the stored key. CheckIfKeysChanged rereads the file and shifts
 * the old key into PreviousChangeKey when the text differs. GenerateNewKey writes a fresh GUID
 * with the same shift.
 */
using System;
using System.IO;

namespace ER.Shared.Settings
{
    public class CSettingsChangeKey
    {
        private string m_strCurrentChangeKey = "";
        private string m_strPreviousChangeKey = "";

        private string m_strProductName = "";
        /// <summary>
        /// With no file yet the current key stays the empty string, so a later file with any text
        /// counts as a change.
        /// </summary>
        public CSettingsChangeKey(string strProductName)
        {
            this.m_strProductName = strProductName;
            string strFilePath = GetConfFilePath();
            if (File.Exists(strFilePath))
            {
                using (StreamReader stream = new StreamReader(strFilePath))
                {
                    m_strCurrentChangeKey = stream.ReadToEnd().Trim();
                }
            }
        }

        /// <summary>
        /// Returns true only when the file exists and its trimmed text differs from the current
        /// key; a missing file returns false and leaves both keys as they are.
        /// </summary>
        public bool CheckIfKeysChanged()
        {
            string strReadedChangeKey = "";
            string strFilePath = GetConfFilePath();
            if ( File.Exists(strFilePath) )
            {
                using( StreamReader stream = new StreamReader( strFilePath ) )
                {
                    strReadedChangeKey = stream.ReadToEnd().Trim();
                    if( strReadedChangeKey != m_strCurrentChangeKey )
                    {
                        m_strPreviousChangeKey = m_strCurrentChangeKey;
                        m_strCurrentChangeKey = strReadedChangeKey;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// StreamWriter creates or truncates the file, so the new key replaces whatever was stored.
        /// </summary>
        public void GenerateNewKey()
        {

            m_strPreviousChangeKey = m_strCurrentChangeKey;
            m_strCurrentChangeKey  = System.Guid.NewGuid().ToString();
            string strFilePath = GetConfFilePath();
            using( StreamWriter fs = new StreamWriter( strFilePath ) )
            {
                fs.Write( m_strCurrentChangeKey );
                fs.Flush();
            }

        }

        public string CurrentChangeKey
        {
            get { return m_strCurrentChangeKey; }
        }

        public string PreviousChangeKey
        {
            get { return m_strPreviousChangeKey; }
        }

        
        /// <summary>
        /// Called on every read and write, so it also creates the product folder whenever it is
        /// missing; a failure is rethrown as an Exception naming the path, with the original as
        /// inner exception.
        /// </summary>
        protected string GetConfFilePath()
        {
            string dirPath = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            dirPath = Path.Combine(dirPath, this.m_strProductName);
            if (!Directory.Exists(dirPath))
            {
                try
                {
                    Directory.CreateDirectory(dirPath);
                }
                catch (Exception ex)
                {
                    throw new Exception(
                        string.Format("Failed to create directory '{0}'", dirPath),
                        ex
                   );
                }
            }

            return Path.Combine(dirPath, "ExchangeRules.changekey");
        }

    }
}
