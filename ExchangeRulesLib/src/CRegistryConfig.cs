/*
 * Reads a fixed set of optional values from a registry key under HKEY_LOCAL_MACHINE once, in the
 * constructor, and exposes them through read-only properties. Each value that is present overrides
 * its field's default, and a missing value or a missing key leaves the default in place. Values
 * are read one after another, so if a conversion throws, the values read before it keep their
 * registry values and the rest keep their defaults. Two of the values are written into the filter
 * options object that is created along with the instance.
 */
using System;
using Microsoft.Win32;
using System.Diagnostics;
using ER.Shared.RulesProcessor.Conditions;

namespace ExchangeRulesLib
{
	public class CRegistryConfig
	{
        private CUserFilterOptions  m_filterOptions	            = new CUserFilterOptions();
        private bool                m_bSynchronousProcessing    = false;
        /// <summary>
        /// Default of 60, used when the registry has no DelayWhenDeleteOldArchives value.
        /// </summary>
        private int                 m_delayWhenDeleteOldArchives = 60;
        private bool                m_bHexHtmlEntities          = false;
        private bool                m_bProcessNonIPM            = false;
        /// <summary>
        /// A zero interval and an empty URL are the defaults when the update checker values are
        /// absent.
        /// </summary>
        private int                 m_updateCheckerInterval     = 0;
        private string              m_updateCheckerServiceUrl   = "";
        private bool                m_updateCheckerIsTester     = false;

		public CRegistryConfig()
		{
			try
			{
                // OpenSubKey opens the key read-only and returns null when the key does not exist,
                // which takes the all-defaults path below.
                RegistryKey rk = Registry.LocalMachine.OpenSubKey(CProductConfig.RegistryPath);

                if (null != rk)
                {
                    // auxiliary objects
                    object readValue;
                    
                    // read SynchronousProcessing
                    readValue = rk.GetValue("SyncProcessing");
                    if (null != readValue)
                    {
                        // A DWORD value comes back as an Int32, which converts to true when
                        // nonzero. A string value must read "True" or "False" (in any case), or a
                        // FormatException skips every later read.
                        m_bSynchronousProcessing = Convert.ToBoolean(readValue);
                    }

                    // read DelayWhenDeleteOldArchives
                    readValue = rk.GetValue("DelayWhenDeleteOldArchives");
                    if (null != readValue)
                    {
                        // A DWORD is returned as an int, and a numeric string such as "90" parses
                        // to 90. There is no range check, so zero or negative values pass through
                        // unchanged.
                        m_delayWhenDeleteOldArchives = Convert.ToInt32(readValue);
                    }

                    // read DeepSenderSearch
                    readValue = rk.GetValue("DeepSenderSearch");
                    if (null != readValue)
                    {
                        m_filterOptions.DeepSenderAdSearch = Convert.ToBoolean(readValue);
                    }

                    // read DeepRecipientSearch
                    readValue = rk.GetValue("DeepRecipientSearch");
                    if (null != readValue)
                    {
                        m_filterOptions.DeepRecipientAdSearch = Convert.ToBoolean(readValue);
                    }

                    // read HexHtmlEntities
                    readValue = rk.GetValue("HexHtmlEntities");
                    if (null != readValue)
                    {
                        m_bHexHtmlEntities = Convert.ToBoolean(readValue);
                    }

                    // read ProcessNonIPM
                    readValue = rk.GetValue("ProcessNonIPM");
                    if (null != readValue)
                    {
                        m_bProcessNonIPM = Convert.ToBoolean(readValue);
                    }

                    // read UpdateCheckerInterval
                    readValue = rk.GetValue("UpdateCheckerInterval");
                    if (null != readValue)
                    {
                        m_updateCheckerInterval = Convert.ToInt32(readValue);
                    }

                    // read UpdateCheckerServiceUrl
                    readValue = rk.GetValue("UpdateCheckerServiceUrl");
                    if (null != readValue)
                    {
                        m_updateCheckerServiceUrl = Convert.ToString(readValue);
                    }

                    // read UpdateCheckerIsTester
                    readValue = rk.GetValue("UpdateCheckerIsTester");
                    if (null != readValue)
                    {
                        m_updateCheckerIsTester = Convert.ToBoolean(readValue);
                    }

                    rk.Close();
                }
                // else use the default values
			}
			catch(Exception e)
			{
				// Any failure while reading is only written to debug output, so the constructor
				// does not throw for bad registry data.
				Debug.WriteLine(e.Message);
			}

		}

        //
        // public members
        //

        public bool SynchronousProcessing
        {
            get
            {
                return m_bSynchronousProcessing;
            }
        }

        public int DelayWhenDeleteOldArchives
        {
            get
            {
                return m_delayWhenDeleteOldArchives;
            }

        }

        /// <summary>
        /// The same options instance is returned on every call, so changes a caller makes to it are
        /// seen by later callers.
        /// </summary>
        public CUserFilterOptions UserFilterOptions
        {
            get { return m_filterOptions; }
        }


        public bool HexHtmlEntities
        {
            get
            {
                return m_bHexHtmlEntities;
            }
        }

        public bool ProcessNonIPM
        {
            get
            {
                return m_bProcessNonIPM;
            }
        }

        public int UpdateCheckerInterval
        {
            get { return m_updateCheckerInterval; }
        }

        public string UpdateCheckerServiceUrl
        {
            get { return m_updateCheckerServiceUrl; }
        }

        public bool UpdateCheckerIsTester
        {
            get { return m_updateCheckerIsTester; }
        }
    }
}
