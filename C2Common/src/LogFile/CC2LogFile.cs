using System;
using System.IO;

namespace C2Common.LogFile
{
    /// <summary>
    /// Appends time-stamped lines to a text file. An info message is written when its level is at
    /// or below the file's level (a plain one has the Info level); errors and exceptions are always
    /// written.
    /// </summary>
    public class CC2LogFile : IC2LogFile2
    {
        private readonly string m_strFilePath;
        private readonly object m_lock = new object();

        public CC2LogFile(string strFilePath, EnumC2LogFileLevel level)
        {
            m_strFilePath = strFilePath;
            Level = level;
            string strFolder = Path.GetDirectoryName(Path.GetFullPath(strFilePath));
            Directory.CreateDirectory(strFolder);
        }

        public EnumC2LogFileLevel Level { get; set; }

        public void LogInfoMessage(string strMessage)
        {
            LogInfoMessage(strMessage, EnumC2LogFileLevel.Info);
        }

        public void LogInfoMessage(string strMessage, EnumC2LogFileLevel level)
        {
            if (level <= Level)
            {
                Write("INFO", strMessage);
            }
        }

        public void LogErrorMessage(string strMessage)
        {
            Write("ERROR", strMessage);
        }

        public void LogException(Exception ex)
        {
            Write("ERROR", ex.ToString());
        }

        public void LogException(Exception ex, string strMessage)
        {
            Write("ERROR", string.Format("{0} {1}", strMessage, ex));
        }

        private void Write(string strLevel, string strMessage)
        {
            lock (m_lock)
            {
                File.AppendAllText(m_strFilePath, string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}{3}", DateTime.Now, strLevel, strMessage, Environment.NewLine));
            }
        }
    }
}
