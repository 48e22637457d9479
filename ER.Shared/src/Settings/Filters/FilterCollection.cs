/*
 * Filter that groups other filters in an ordered list and offers list-style editing, indexing and
 * enumeration over it. Because it is itself a Filter, collections can nest. It is valid only when
 * its list is non-null and every contained filter reports valid, so an empty collection is valid.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;
using ER.Shared.Settings.Filters;

namespace ER.Shared.Settings.Filters
{
    /// <summary>
    /// Declares the concrete filter types that may appear as items, so a data-contract serializer
    /// can read them back from elements typed as Filter.
    /// </summary>
    [KnownType(typeof(FilterUserIsMemberOfGroup))]
    [KnownType(typeof(FilterUserIsAdGroup))]
    [KnownType(typeof(FilterUserIsAdUser))]
    [KnownType(typeof(FilterUserOrganizationalUnit))]
    [KnownType(typeof(FilterUserAdProperty))]
    [KnownType(typeof(FilterUserSmtpAddress))]
    [KnownType(typeof(FilterUserExternal))]
    [KnownType(typeof(FilterUserInternal))]
    [KnownType(typeof(FilterUserDisabled))]
    [KnownType(typeof(FilterUser))]
    [KnownType(typeof(FilterHeaderName))]
    [KnownType(typeof(FilterHeaderValue))]
    [KnownType(typeof(FilterHeaderNameAndValue))]
    [KnownType(typeof(Filter))]
    [KnownType(typeof(FilterOr))]
    [KnownType(typeof(FilterNot))]
    [KnownType(typeof(FilterCollection))]
    [CollectionDataContract(Namespace = "http://www.calnelia.com")]
    public class FilterCollection : Filter, IEnumerable<Filter>
    {
        public FilterCollection()
        {

        }

        /// <summary>
        /// Adds the given filter as the only item, even when it is null.
        /// </summary>
        public FilterCollection(Filter filter)
        {
            m_filters.Add(filter);
        } 

        /// <summary>
        /// A null sequence yields an empty collection instead of an exception.
        /// </summary>
        public FilterCollection(IEnumerable<Filter> filters)
        {
            if (filters != null)
            {
                m_filters.AddRange(filters);
            }
        }       

        public FilterCollection(params Filter[] filters)
        {
            m_filters.AddRange(filters);
        }

        List<Filter> m_filters = new List<Filter>();
        /// <summary>
        /// Returns the live list, so changes made by callers affect this collection. The setter
        /// replaces the list, and a null list makes IsValid return false.
        /// </summary>
        public List<Filter> Filters
        {
            get
            {
                return m_filters;
            }
            set
            {
                m_filters = value;
            }
        }

        public void Add(Filter filter)
        {
            m_filters.Add(filter);
        }

        public void AddRange(IEnumerable<Filter> filters)
        {
            m_filters.AddRange(filters);
        }

        public bool Remove(Filter filter)
        {
            return m_filters.Remove(filter);
        }

        public void Clear()
        {
            m_filters.Clear();
        }

        /// <summary>
        /// Matches with a type test, so subclasses are removed too:
        /// RemoveItemsOfType&lt;FilterUser&gt;() also removes FilterUserSmtpAddress and
        /// FilterUserDisabled items.
        /// </summary>
        public void RemoveItemsOfType<T>()
        {
            m_filters.RemoveAll(filter => filter is T);
        }

        public Filter this[int iIndex]
        {
            get
            {
                return m_filters[iIndex];
            }
        }

        public int Count
        {
            get
            {
                return m_filters.Count;
            }
        }

        /// <summary>
        /// Enumerates the underlying list, so changing the collection during a foreach throws
        /// InvalidOperationException.
        /// </summary>
        public IEnumerator<Filter> GetEnumerator()
        {
            return m_filters.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return m_filters.GetEnumerator();
        }

        public override bool IsValid()
        {
            if (m_filters == null) return false;

            foreach (Filter filter in m_filters)
            {
                if (!filter.IsValid())
                {
                    return false;
                }
            }

            return true;
        }
    }
}
