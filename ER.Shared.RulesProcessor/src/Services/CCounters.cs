/*
 * Provides two counter services. CServiceCounters keeps five persistent counters in a
 * CCountersContainer: not-reset, unique, daily, monthly and annually. Create loads them from
 * Counters.xml in a product-named folder under the user's application-data directory. Each
 * increment rewrites that file under a lock. Create must run before any increment, because it sets
 * the file path. CServiceSeqentialObjectCounters keeps in-memory counters per key, with keys
 * trimmed and compared case-insensitively, and Reset clears them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

using ER.Shared.RulesProcessor.Services;
using ER.Shared.RulesProcessor.Parser;

using ER.Shared.Common;

namespace ER.Shared.RulesProcessor.Services {
    #region CServiceCounters
    
    /**************************************************************/
    public class CServiceCounters : IService
    {
        string			m_strDataFilePath;
        IServicesContainer	m_parentContainer;
        /// <summary>
        /// One lock per instance guards both the counter change and the file write that follows it.
        /// </summary>
        object			m_syncRoot = new object();
        CCountersContainer	m_counters = new CCountersContainer();

        #region Constructor - Destructor
        /****************************************************/
        public
        CServiceCounters() {
        }
        #endregion

        #region Public methods
        /*****************************************************/
    	public long
    	IncrementWithoutReset() {
    		lock(m_syncRoot) {
    			// The caller gets whatever the counter's Increment returns, but only after the
    			// file is written. If the write throws, the in-memory counter has already changed
    			// and no value is returned.
    			long l = m_counters.notReset.Increment();
    			StoreData();
    			return l;
    		}
    	}
	
        /*****************************************************/
        public long
        IncrementUnique() {
            lock(m_syncRoot) {
                long l = m_counters.unique.Increment();
                StoreData();
                return l;
            }
        }

        /*****************************************************/
        public long
        IncrementDaily() {
            lock(m_syncRoot) {
                long l = m_counters.daily.Increment();
                StoreData();
                return l;
            }
        }

        /*****************************************************/
        public long
        IncrementMonthly() {
            lock(m_syncRoot) {
                long l = m_counters.monthly.Increment();
                StoreData();
                return l;
            }
        }

        /*****************************************************/
        public long
        IncrementAnnually() {
            lock(m_syncRoot) {
                long l = m_counters.annually.Increment();
                StoreData();               	    
                return l;
            }
        }
        #endregion

        #region Private methods
        /*****************************************************/
        void
        LoadData() {
            // A missing or zero-length file leaves the default container created by the field
            // initialiser in place.
            if(File.Exists(m_strDataFilePath)) {
                using(FileStream fs = new FileStream(m_strDataFilePath, FileMode.Open, FileAccess.Read)) {
                    if(fs.Length > 0) {
                        XmlSerializer t_Serializer = new XmlSerializer(typeof(CCountersContainer));
                        m_counters = t_Serializer.Deserialize(fs) as CCountersContainer;
                    }
                }
            }
        }

        /*****************************************************/
        void
        StoreData() {
            // FileMode.Create truncates the file, so every call rewrites the whole container.
            using(FileStream fs = new FileStream(m_strDataFilePath, FileMode.Create)) {
                XmlSerializer t_Serializer = new XmlSerializer(typeof(CCountersContainer));
                t_Serializer.Serialize(fs, m_counters);
            }
        }
        #endregion

        #region IService interface implementation
        /*****************************************************/
        public void
        Create(IServicesContainer parentContainer) {
            m_parentContainer = parentContainer;
            if(null == m_parentContainer)
                throw new Exception("Error in CServiceCounters ctor. Parent container not provided.");
                
            // The common config service supplies ProductName, which names the data folder.
            IServiceCommonConfig sCommonConfig = m_parentContainer.FindService<IServiceCommonConfig>();
            if(null == sCommonConfig)
                throw new Exception("Error in CServiceCounters ctor. Common config service not found.");

            string strApplicationData 	= Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string strFolderPath	= Path.Combine(strApplicationData, sCommonConfig.ProductName);
            if(!Directory.Exists(strFolderPath)) {
                try {
                    Directory.CreateDirectory(strFolderPath);
                } catch(Exception ex) {
                    // Folder creation failures are rethrown with the folder path, and the original
                    // exception is kept as the inner exception.
                    throw new Exception(String.Format("Failed to create directory '{0}'.", strFolderPath), ex);
                }
            }
            m_strDataFilePath = Path.Combine(strFolderPath, "Counters.xml");

            // Counters loaded here replace the fresh container, so values survive restarts.
            LoadData();
        }

        /*****************************************************/
        public void
        Reset() {
        }

        /*****************************************************/
        public bool
        KillAfterSettingsChange {
            get {
                return false;
            }
        }
        #endregion
    }
    #endregion

    #region CServiceSeqentialObjectCounters
    /**************************************************************/
    internal class CServiceSeqentialObjectCounters : IService
    {
        /// <summary>
        /// Keys ignore case and are trimmed of spaces and slashes before use, so "/a/" and "A"
        /// share one counter.
        /// </summary>
        private Dictionary<string, int> m_data = new Dictionary<string,int>(StringComparer.InvariantCultureIgnoreCase);
        private object m_syncRoot = new object();

        #region Constructor - Destructor
        /****************************************************/
        public
        CServiceSeqentialObjectCounters() {
        }
        #endregion

        #region Public methods
        /****************************************************/
        public
        void
        ResetCounterValue(string strUrl) {
            strUrl = strUrl.Trim(new char[]{' ', '\\', '/'});

            lock(m_syncRoot) {
                // Removing and then adding sets the counter to 0 whether or not the key existed.
                m_data.Remove(strUrl);
                m_data.Add(strUrl, 0);
            }
        }

        /****************************************************/
        public
        int
        GetCounterValue(string strUrl) {
            strUrl = strUrl.Trim(new char[] { ' ', '\\', '/' });

            lock (m_syncRoot) {
                int iValue = 0;
                // The first call for a key stores and returns 0, and each later call returns one
                // more: 0, 1, 2. After ResetCounterValue the key exists with 0, so the next call
                // returns 1.
                if (!m_data.TryGetValue(strUrl, out iValue)) {
                    m_data.Add(strUrl, 0);
                    return 0;
                }

                iValue++;
                m_data[strUrl] = iValue;
                return iValue;
            }
        }
        #endregion

        #region IService interface implementation
        /*****************************************************/
        public void
        Create(IServicesContainer parentContainer) {}

        /*****************************************************/
        public void
        Reset() {
        	lock(m_syncRoot) {
        		// Drops all keys, so each key's next GetCounterValue returns 0 again.
        		m_data.Clear();
        	}
        }

        /*****************************************************/
        public bool
        KillAfterSettingsChange {
            get {
                return false;
            }
        }
        #endregion
    }
    #endregion
}
