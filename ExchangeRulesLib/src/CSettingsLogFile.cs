/*
 * Holds the log file settings: a maximum log count (default 10) and a log level (default ERROR).
 * It provides a copy method and a dirty indicator slot that a hosting container can set.
 */
using System;
using ER.Shared.Common;
using C2Common;

namespace ExchangeRulesLib
{
    [Serializable]
    public class CSettingsLogFile
        :
        IDirtyIndicatorHost
    {
        // internal settings
        private long m_iMaxLogCount = 10;
        private EnumC2LogFileLevel m_logLevel = EnumC2LogFileLevel.ERROR;
        //
        // Object control and internal methods 
        //
        public CSettingsLogFile()
        {
        }//end ctor


        //
        // Properties
        //
        public long MaxLogCount
        {
            get { return m_iMaxLogCount; }
            set { m_iMaxLogCount = value; }
        }

        public EnumC2LogFileLevel LogLevel
        {
            get { return m_logLevel; }
            set { m_logLevel = value; }
        }

        //
        // public methods
        public CSettingsLogFile Clone()
        {
            // Copies both values through their setters. The copy gets its own new indicator from
            // the field initializer, not this object's.
            CSettingsLogFile logFile = new CSettingsLogFile();

            logFile.MaxLogCount = this.MaxLogCount;
            logFile.LogLevel = this.LogLevel;

            return logFile;
        }

        #region IDirtyIndicatorHost Members

        /// <summary>
        /// Excluded from serialization and not restored by any initializer on load, so it stays
        /// null after deserialization until a host assigns one.
        /// </summary>
        [NonSerialized]
        protected CDirtyIndicator m_dirtyIndicator = new CDirtyIndicator();

        public CDirtyIndicator DirtyIndicator
        {
            get { return m_dirtyIndicator; }
            set { m_dirtyIndicator = value; }
        }
        #endregion



    }
}
