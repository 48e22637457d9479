// Stand-in for WixToolset.Dtf.WindowsInstaller's Session and Record (not served): Windows
// Installer's session as a custom action sees it. Here the program playing the installer makes it,
// sets its properties and reads its log.
using System;
using System.Collections.Generic;
using System.IO;

namespace WixToolset.Dtf.WindowsInstaller
{
    /// <summary>
    /// The installer's properties (an unset one reads as empty, as in Windows Installer) and its
    /// log, written to the given writer.
    /// </summary>
    public class Session
    {
        private readonly Dictionary<string, string> m_properties = new Dictionary<string, string>();
        private readonly TextWriter m_log;

        public Session(TextWriter log)
        {
            m_log = log;
        }

        public string this[string strProperty]
        {
            get { return m_properties.TryGetValue(strProperty, out string strValue) ? strValue : string.Empty; }
            set { m_properties[strProperty] = value; }
        }

        public void Log(string strMessage)
        {
            m_log.WriteLine(strMessage);
        }

        /// <summary>
        /// ActionData shows the record's text as the running action's progress; it is logged here.
        /// </summary>
        public void Message(InstallMessage messageType, Record record)
        {
            Log(messageType + ": " + record.GetString(0));
        }
    }

    public class Record : IDisposable
    {
        private readonly string[] m_fields;

        public Record(int nFieldCount)
        {
            m_fields = new string[nFieldCount + 1];
        }

        public string GetString(int nField)
        {
            return m_fields[nField] ?? string.Empty;
        }

        public void SetString(int nField, string strValue)
        {
            m_fields[nField] = strValue;
        }

        public void Dispose()
        {
        }
    }
}
