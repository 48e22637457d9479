using System;
using System.Collections.Generic;
using ER.Shared.Common;
using ER.Shared.AD;

namespace ER.Shared.Settings.Conditions.UserFilters
{
    /// <summary>
    /// A user filter + smtp user email
    /// </summary>
    [Serializable]
    public class CUserFilterWithSmtpEmails : IDirtyIndicatorHost
    {
        // user filter
        private IUserFilter m_userFilter;

        //The collection of Smtp Emails
        private List<string> m_smtpEmailsCollection;

        // Build-in dirty indicator
        [NonSerialized]
        private CDirtyIndicator m_dirtyIndicator = new CDirtyIndicator();

        /// <summary>
        /// constructor with parameters
        /// </summary>
        /// <param name="userFilter"></param>
        /// <param name="smtpEmailsCollection"></param>
        public CUserFilterWithSmtpEmails(IUserFilter userFilter, List<string> smtpEmailsCollection)
        {
            // Neither argument is copied, so the caller's list stays shared with this object.
            m_userFilter = userFilter;
            m_smtpEmailsCollection = smtpEmailsCollection;
        }

        // Accessor and modifier for m_userFilter
        public IUserFilter UserFilter
        {
            get { return m_userFilter; }
            // After deserialization the indicator is null until one is assigned again, so these
            // setters mark it only when it is set.
            set { m_userFilter = value; if (m_dirtyIndicator != null) m_dirtyIndicator.IsDirty = true; }
        }

        // Accessor and modifier for m_smtpEmailsCollection
        public List<string> SmtpEmailsCollection
        {
            get { return m_smtpEmailsCollection; }
            set { m_smtpEmailsCollection = value; if (m_dirtyIndicator != null) m_dirtyIndicator.IsDirty = true; }
        }

        /// <summary>
        /// Implementate the IDirtyIndicatorHost interface
        /// </summary>
        public CDirtyIndicator DirtyIndicator
        {
            get { return m_dirtyIndicator; }
            // Passing the indicator down means an edit inside the wrapped filter marks the same
            // shared indicator. This throws if the user filter is null.
            set { m_dirtyIndicator = value; m_userFilter.DirtyIndicator = value; }
        }

        /// <summary>
        /// Clone a CUserFilterWithSmtpEmails
        /// </summary>
        /// <returns>a CUserFilterWithSmtpEmails object</returns>
        public CUserFilterWithSmtpEmails Clone()
        {
            // The filter is deep-cloned but the e-mail strings are copied by reference into a new
            // list. Strings are immutable, so the lists stay independent.
            IUserFilter userFilter = m_userFilter.Clone();
            List<string> addresses = new List<string>();
            foreach (string address in m_smtpEmailsCollection)
            {
                addresses.Add(address);
            }

            return new CUserFilterWithSmtpEmails(userFilter, addresses);
        }
    }
}
