using System;
using ER.Shared.Common;
using System.IO;
using ER.Shared.Settings;
using ER.Shared.Settings.Scheduler;


namespace ExchangeRulesLib
{
    /// <summary>
    /// Main container of the exchange rules settings
    /// </summary>
    [Serializable]
    public class CSettingsContainer
        :
        IService,
        IDirtyIndicatorHost
    {
        // All important settings
        private CRuleDescContainer      m_rules;
        private CSettingsLogFile        m_logFile;
        private CSettingsArchiving      m_archiving;
        private CSettingsAdvanced       m_advancedSettings;
        private CSettingsSentItemsUpdater m_sentItemsUpdate;

        protected CSettingsVersion      m_version = new CSettingsVersion();

        /// <summary>
        /// Dirty indication - changing whether the user clicks Save IF the settings are changed
        /// </summary>
        [NonSerialized]
        protected CDirtyIndicator m_dirtyIndicator = new CDirtyIndicator(false);


        public CSettingsContainer()
        {
            m_dirtyIndicator    = new CDirtyIndicator();
            m_rules             = new CRuleDescContainer(m_dirtyIndicator);
            m_logFile           = new CSettingsLogFile();
            m_archiving         = new CSettingsArchiving();
            m_advancedSettings = new CSettingsAdvanced();
            m_sentItemsUpdate = new CSettingsSentItemsUpdater();

            SetDirtyIndicatorOnChildObjects();
        }

        //
        // Public members
        //

        // Container of all defined exchange rules
        public CRuleDescContainer RulesContainer
        {
            get
            {
                return m_rules;
            }
        }

        // Log file settigns
        public CSettingsLogFile LogFile
        {
            get
            {
                return m_logFile;
            }

            set
            {
                m_logFile = value;
                m_logFile.DirtyIndicator = m_dirtyIndicator;
                if(null != m_dirtyIndicator)
                {
                    m_dirtyIndicator.IsDirty = true;
                }
            }
        }

        // advanced settings
        public CSettingsAdvanced AdvancedSettings
        {
            get
            {
                return m_advancedSettings;
            }

            set
            {
                m_advancedSettings = value;
                m_advancedSettings.DirtyIndicator = m_dirtyIndicator;
                if(null != m_dirtyIndicator)
                {
                    m_dirtyIndicator.IsDirty = true;
                }
            }
        }

        // setting concern sent items updater
        public CSettingsSentItemsUpdater SentItemsUpdate
        {
            get
            {
                return m_sentItemsUpdate;
            }

            set
            {
                m_sentItemsUpdate = value;
                m_sentItemsUpdate.DirtyIndicator = m_dirtyIndicator;
                if (null != m_dirtyIndicator)
                {
                    m_dirtyIndicator.IsDirty = true;
                }
            }
        }

        // archiving settings
        public CSettingsArchiving Archiving
        {
            get
            {
                return m_archiving;
            }
        }

        //
        // Object methods
        //

        // store settings in a file in binary format
        public void Store()
        {
            // open the file for saving the settings
            string  filePath = new CSettingsLoaderLocal().GetConfFilePath();
            using(System.IO.FileStream fileStream = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite))
            {
                // first store the default version of the settings
                // This will require to rewrite/convert the file every time the version is changed
                // But the version tag will be always at the same place
                CSettingsVersion defaultVersion = new CSettingsVersion(1);
                // additional serialized data
                CSerializationAdditionalData additionalData = new CSerializationAdditionalData(filePath, defaultVersion);
                //
                // serialize to the file
                System.Runtime.Serialization.IFormatter formatter = 
                    new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter(null,
                        new System.Runtime.Serialization.StreamingContext(System.Runtime.Serialization.StreamingContextStates.File, additionalData));
                formatter.Serialize(fileStream, defaultVersion);
                formatter.Serialize(fileStream, this);
                //
                fileStream.Flush();
                fileStream.Close();
            }//end using

        }// Store()


        #region partial de-/serialization

        [System.Runtime.Serialization.OnDeserialized]
        private void AfterDeserialization(System.Runtime.Serialization.StreamingContext context)
        {
            m_dirtyIndicator	= new CDirtyIndicator();
            SetDirtyIndicatorOnChildObjects();
        }

        #endregion

        private void SetDirtyIndicatorOnChildObjects()
        {
            m_rules.DirtyIndicator			= m_dirtyIndicator;
            m_logFile.DirtyIndicator		= m_dirtyIndicator;
            m_archiving.DirtyIndicator      = m_dirtyIndicator;
            m_advancedSettings.DirtyIndicator = m_dirtyIndicator;
            m_sentItemsUpdate.DirtyIndicator = m_dirtyIndicator;
        }


        #region IService Members

        public void Create(IServicesContainer parentContainer)
        {
        }

        public void Reset()
        {
        }

        public bool KillAfterSettingsChange
        {
            get
            {
                return false;
            }
        }

        #endregion

        #region IDirtyIndicatorHost Members
        /// <summary>
        /// Dirty indication - changing whether the user clicks Save IF the settings are changed
        /// </summary>
        public CDirtyIndicator DirtyIndicator
        {
            get
            {
                return m_dirtyIndicator;
            }
            set
            {
                m_dirtyIndicator = value;
                SetDirtyIndicatorOnChildObjects();

            }
        }
        #endregion
    }
}
