/*
 * A list of user filters that all share the collection's dirty indicator. Adding a filter hands it
 * that indicator, and replacing the indicator pushes the new one to every member, so edits to any
 * filter mark the whole collection dirty.
 */
using System;
using System.Collections.Generic;

namespace ER.Shared.Settings.Conditions.UserFilters
{
    [Serializable]
    public class CUserFiltersCollection : List<IUserFilter>, Common.IDirtyIndicatorHost
    {
        [NonSerialized]
        private Common.CDirtyIndicator m_dirtyIndicator = new Common.CDirtyIndicator();

        /// <summary>
        /// Hides List.Add with new, so calls made through a List&lt;IUserFilter&gt; or interface
        /// reference skip the indicator assignment and the dirty mark.
        /// </summary>
        public new void Add(IUserFilter filter)
        {
            filter.DirtyIndicator = m_dirtyIndicator;
            base.Add(filter);
            m_dirtyIndicator.IsDirty = true;
        }

        /// <summary>
        /// filters is enumerated twice, once to assign indicators and once by AddRange, so it must
        /// yield the same objects both times.
        /// </summary>
        public void Add(IEnumerable<IUserFilter> filters)
        {
            foreach (IUserFilter filter in filters)
            {
                filter.DirtyIndicator = this.m_dirtyIndicator;
            }

            base.AddRange(filters);
            m_dirtyIndicator.IsDirty = true;
        }

        public new void Remove(IUserFilter filter)
        {
            base.Remove(filter);
            m_dirtyIndicator.IsDirty = true;
        }

        public bool IsEmpty()
        {
            return this.Count < 1;
        }

        /// <summary>
        /// Each member is cloned and added through Add, so the copies share the new collection's
        /// indicator and a clone with any members starts dirty.
        /// </summary>
        public CUserFiltersCollection Clone()
        {
            CUserFiltersCollection filters = new CUserFiltersCollection();
            foreach (IUserFilter fil in this)
            {
                filters.Add(fil.Clone());
            }

            return filters;
        }

        /// <summary>
        /// After binary deserialization the field is null, so this must be set before Add or
        /// Remove, which use it without a null test.
        /// </summary>
        public Common.CDirtyIndicator DirtyIndicator
        {
            get { return m_dirtyIndicator; }
            set {
                m_dirtyIndicator = value;
                foreach (IUserFilter fiter in this)
                {
                    fiter.DirtyIndicator = value;
                }

            }
        }


    }
}
