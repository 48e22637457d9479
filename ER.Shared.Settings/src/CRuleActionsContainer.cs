/*
 * Keeps an ordered list of rule actions and shares one dirty indicator with every action it holds.
 * Add hands the indicator to the action, and reassigning DirtyIndicator passes the new one to all
 * items. RemoveAt, Add and Swap mark the container dirty, while Clear and RemoveItemsOfType do
 * not. The type queries match the exact runtime type, so subclasses are not counted.
 */
using System;
using Shared = ER.Shared;
using System.Collections;
using System.Collections.Generic;

namespace ER.Shared.Settings
{
    [Serializable]
    public class CRuleActionsContainer : Shared.Common.IDirtyIndicatorHost , IEnumerable<IRuleActionDesc>
    {
        /// <summary>
        /// The class does not implement ISerializable, so after binary deserialization this field
        /// is null until a host sets DirtyIndicator; that is why each mutator checks it for null.
        /// </summary>
        [NonSerialized]
        private Shared.Common.CDirtyIndicator m_dirtyIndicator = new Shared.Common.CDirtyIndicator();
        private List<IRuleActionDesc> m_data = new List<IRuleActionDesc>();
 
        /// <summary>
        /// Shallow copy: both containers hold the same action objects, and those actions keep
        /// pointing at whatever indicator they had, not at the clone's new one.
        /// </summary>
        public CRuleActionsContainer Clone()
        {
            CRuleActionsContainer l_container = new CRuleActionsContainer();
            l_container.m_data.AddRange(m_data);
            return l_container;
        }

        public int Count
        {
            get
            {
                return m_data.Count;
            }
        }

        public IRuleActionDesc this[int iIndex]
        {
            get
            {
                return m_data[iIndex];
            }
        }

        /// <summary>
        /// An index outside 0..Count-1 throws ArgumentOutOfRangeException before anything is marked
        /// dirty.
        /// </summary>
        public void RemoveAt(int iIndex)
        {
            m_data.RemoveAt(iIndex);
           
            if (m_dirtyIndicator != null)
                m_dirtyIndicator.IsDirty = true;
        }

        /// <summary>
        /// A null action throws on the first line before anything is added. Duplicates are
        /// accepted.
        /// </summary>
        public void Add(IRuleActionDesc action)
        {
            action.DirtyIndicator = m_dirtyIndicator;
            m_data.Add(action);

            if (m_dirtyIndicator != null)
                m_dirtyIndicator.IsDirty = true;
        }

        /// <summary>
        /// Linear search that returns the first action with that ID, or null when none matches.
        /// </summary>
        public IRuleActionDesc Find(string strActionID)
        {
            foreach (IRuleActionDesc l_action in this)
            {
                if (l_action.ID == strActionID)
                    return l_action;
            }
            return null;
        }
        


        /// <summary>
        /// Positions are found with IndexOf, so an item not in the list gives -1 and the indexer
        /// throws. Passing the same item twice leaves the order unchanged but still marks dirty.
        /// </summary>
        public void Swap(IRuleActionDesc lhs, IRuleActionDesc rhs)
        {
            int l_iLeftIndex = m_data.IndexOf(lhs);
            int l_iRightIndex = m_data.IndexOf(rhs);

            IRuleActionDesc l_lhs = m_data[l_iLeftIndex];

            m_data[l_iLeftIndex] = m_data[l_iRightIndex];
            m_data[l_iRightIndex] = l_lhs;

            if (m_dirtyIndicator != null)
                m_dirtyIndicator.IsDirty = true;
        }

        /// <summary>
        /// Returns null, not an empty array, when nothing matches; for example, asking for a base
        /// type whose only instances here are subclasses gives null.
        /// </summary>
        public T[] GetItemsOfType<T>() where T : class
        {
            List<T> l_results = new List<T>();

            foreach (IRuleActionDesc action in this)
            {
                if (typeof(T) == action.GetType())
                {
                    l_results.Add(action as T);
                }
            }

            if (l_results.Count < 1)
                return null;

            // Don't use ToArray() because it would be 
            // inconsistent for .NET 1.1 and .NET 2.0
            T[] l_arrayUnboxed = new T[l_results.Count];
            l_results.CopyTo(l_arrayUnboxed);
            return l_arrayUnboxed;
        }

        /// <summary>
        /// Uses the same exact-type test as GetItemsOfType but stops at the first match.
        /// </summary>
        public bool HasItemsOfType<T>()
        {
            foreach (IRuleActionDesc action in this)
            {
                if (typeof(T) == action.GetType())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Removes every exact-type match without marking the container dirty.
        /// </summary>
        public void RemoveItemsOfType<T>() 
        {
            m_data.RemoveAll(delegate(IRuleActionDesc action)
                                 {
                                     return (typeof(T) == action.GetType());
                                 }
                );
        }

		#region IDirtyIndicatorHost Members

        /// <summary>
        /// Null entries in the list are skipped when the indicator is handed down.
        /// </summary>
        public Shared.Common.CDirtyIndicator DirtyIndicator
		{
			get
			{
				return m_dirtyIndicator;
			}
			set
			{
				m_dirtyIndicator = value;
                foreach  (var l_item in m_data)
                {
                    if (l_item != null)
                        l_item.DirtyIndicator = value;
                }
			}
		}

		#endregion

        #region IEnumerable<IRuleActionDesc> Members

        public IEnumerator<IRuleActionDesc> GetEnumerator()
        {
            return m_data.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            return m_data.GetEnumerator();
        }

        #endregion
    
        /// <summary>
        /// Does not mark dirty and leaves the removed actions pointing at this container's
        /// indicator.
        /// </summary>
        public void Clear()
        {
            m_data.Clear();
        }
    }
}
