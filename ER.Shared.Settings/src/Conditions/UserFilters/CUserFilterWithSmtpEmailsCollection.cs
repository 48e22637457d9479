using System;
using System.Collections.Generic;
using ER.Shared.Common;
using ER.Shared.AD;

namespace ER.Shared.Settings.Conditions.UserFilters
{
    /// <summary>
    /// A Collection of CUserFilterWithSmtpEmails objects
    /// </summary>
    [Serializable]
    public class CUserFilterWithSmtpEmailsCollection: List<CUserFilterWithSmtpEmails>, IDirtyIndicatorHost
    {
        // Build-in dirty indicator
        [NonSerialized]
        private CDirtyIndicator m_dirtyIndicator = new CDirtyIndicator();

        /// <summary>
        /// add a CUserFilterWithSmtpEmails to the collection
        /// </summary>
        /// <param name="filter">a CUserFilterWithSmtpEmails object</param>
        public void Add(CUserFilterWithSmtpEmails filter)
        {
            // This hides List.Add rather than overriding it. Calls through a List or IList
            // reference skip the indicator wiring and the dirty flag.
            filter.DirtyIndicator = m_dirtyIndicator;
            base.Add(filter);
            m_dirtyIndicator.IsDirty = true;
        }

        /// <summary>
        /// add an IEnumerable of CUserFilterWithSmtpEmails to the collection
        /// </summary>
        /// <param name="filters">A CUserFilterWithSmtpEmails collection</param>
        public void Add(IEnumerable<CUserFilterWithSmtpEmails> filters)
        {
            foreach (CUserFilterWithSmtpEmails filter in filters)
            {
                filter.DirtyIndicator = m_dirtyIndicator;
            }
            // The sequence is enumerated twice, once to wire indicators and once to add. A
            // one-shot enumerable would add nothing.
            base.AddRange(filters);
            m_dirtyIndicator.IsDirty = true;
        }

        /// <summary>
        /// remove a UserFilter its corresponding CUserFilterWithSmtpEmails from the collection
        /// </summary>
        /// <param name="filter">a user filter</param>
        public void Remove(IUserFilter filter)
        {
            bool bItemFound = false;
            // The match uses reference equality, and only the first matching entry is removed. If
            // nothing matches, the dirty flag is left unchanged.
            for (int i = 0; !bItemFound && i < Count; i++)
            {
                if (this[i].UserFilter == filter)
                {
                    bItemFound = true;
                    base.Remove(this[i]);
                    m_dirtyIndicator.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// remove a CUserFilterWithSmtpEmails from the collection
        /// </summary>
        /// <param name="filter">a CUserFilterWithSmtpEmails object</param>
        public void Remove(CUserFilterWithSmtpEmails filter)
        {
            base.Remove(filter);
            // The dirty flag is set even when the filter was not in the collection.
            m_dirtyIndicator.IsDirty = true;
        }

        /// <summary>
        /// remove all elements from the collection
        /// </summary>
        public void Clear()
        {
            base.Clear();
            m_dirtyIndicator.IsDirty = true;
        }


        /// <summary>
        /// Test if the collection is empty
        /// </summary>
        /// <returns>True if the collection is empty, False otherwise</returns>
        public bool IsEmpty()
        {
            return  Count < 1;
        }

        /// <summary>
        /// Clone tis collection
        /// </summary>
        /// <returns></returns>
        public CUserFilterWithSmtpEmailsCollection Clone()
        {
            // Each copied entry goes through the wiring Add, so the clone gets its own indicator,
            // which is already dirty after the first add.
            CUserFilterWithSmtpEmailsCollection retVal = new CUserFilterWithSmtpEmailsCollection();

            foreach (CUserFilterWithSmtpEmails filter in this)
            {
                retVal.Add(filter.Clone());
            }

            return retVal;
        }

        /// <summary>
        /// Implementate the IDirtyIndicatorHost interface
        /// </summary>
        public CDirtyIndicator DirtyIndicator
        {
            get { return m_dirtyIndicator; }
            set
            {
                // One indicator is shared down through every entry, so a change at any depth marks
                // the whole collection.
                m_dirtyIndicator = value;
                foreach (CUserFilterWithSmtpEmails filter in this)
                {
                    filter.DirtyIndicator = value;
                }
            }
        }
    }
}
