/*
 * Holds the advanced settings, a single split-messages flag defaulting to false, together with a
 * copy method and the dirty indicator slot that a hosting container can set.
 */
using System;
using ER.Shared.Common;

namespace ExchangeRulesLib
{
    [Serializable]
    public class CSettingsAdvanced
        :
        IDirtyIndicatorHost
    {
        // internal settings
        private bool m_bSplitMessages;
        //
        // Object control and internal methods 
        //
        public CSettingsAdvanced()
        {
            SplitMessages = false;
        }//end ctor



        //
        // Properties
        //
        public bool SplitMessages
        {
            get { return m_bSplitMessages; }
            set { m_bSplitMessages = value; }
        }

        /// <summary>
        /// Copies only the flag. The copy keeps the fresh indicator from its field initializer
        /// rather than sharing this one.
        /// </summary>
        public CSettingsAdvanced Clone()
        {
            CSettingsAdvanced copy = new CSettingsAdvanced();
            copy.SplitMessages = SplitMessages;

            return copy;
        }

        #region IDirtyIndicatorHost Members

        /// <summary>
        /// Binary deserialization runs no field initializers, so after loading this field is null
        /// until a host assigns an indicator.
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
