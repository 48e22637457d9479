/*
 * Holds three boolean options, a user scope, a list of directory distinguished names and an
 * account user as one serializable settings object. Only the three boolean setters mark the dirty
 * indicator; Scope, Filters and AccountUser change without marking it.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ER.Shared.Settings
{
    [Serializable]
    public class CSettingsSentItemsUpdater : Common.IDirtyIndicatorHost
    {
        private bool m_bActivated = false;
        private bool m_bSaveAllCopiesOfMessage = false;
        private bool m_bReplaceOutlookCopyOfMessage = true;

        /// <summary>
        /// Not serialized. Binary deserialization runs neither field initializers nor the
        /// constructor, so this is null on a deserialized object until DirtyIndicator is set, which
        /// is why the setters test for null.
        /// </summary>
        [NonSerialized]
        protected Common.CDirtyIndicator m_dirtyIndicator =
            new Common.CDirtyIndicator();

        private EnumSiuUsersScope m_scope;

        private List<AD.ADDistinguishedName> m_filters = new
            List<AD.ADDistinguishedName>();

        private string m_accountUser = "";

        public CSettingsSentItemsUpdater()
        {
            m_bActivated = false;
            m_bSaveAllCopiesOfMessage = false;
            m_bReplaceOutlookCopyOfMessage = true;
        }

        /// <summary>
        /// The setter marks dirty even when the new value equals the old one.
        /// </summary>
        public bool Activated
        {
            get { return m_bActivated; }
            set 
            {
                if (m_dirtyIndicator != null)
                {
                    m_dirtyIndicator.IsDirty = true;
                }
                m_bActivated = value; 
            }
        }

        public bool SaveAllCopiesOfMessage
        {
            get { return m_bSaveAllCopiesOfMessage; }
            set { if (m_dirtyIndicator != null)
                {
                    m_dirtyIndicator.IsDirty = true;
                }
                m_bSaveAllCopiesOfMessage = value; }
        }

        public bool ReplaceOutlookCopyOfMessage
        {
            get { return m_bReplaceOutlookCopyOfMessage; }
            set { if (m_dirtyIndicator != null)
                {
                    m_dirtyIndicator.IsDirty = true;
                }
                m_bReplaceOutlookCopyOfMessage = value; }
        }

        public EnumSiuUsersScope Scope
        {
            get { return m_scope; }
            set { m_scope = value; }
        }

        /// <summary>
        /// Replacing the list, or editing it in place, does not mark the object dirty.
        /// </summary>
        public List<AD.ADDistinguishedName> Filters
        {
            get { return m_filters; }
            set { m_filters = value; }
        }

        public string AccountUser
        {
            get { return m_accountUser; }
            set { m_accountUser = value; }
        }

        public Common.CDirtyIndicator DirtyIndicator
        {
            get { return m_dirtyIndicator; }
            set { m_dirtyIndicator = value; }
        }

    }
}
