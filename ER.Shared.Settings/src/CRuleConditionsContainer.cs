/*
 * Keeps an ordered list of rule conditions with an AndMode flag, and shares one dirty indicator
 * with every condition it holds. Add hands the indicator to the condition, and reassigning
 * DirtyIndicator passes it to all items. RemoveAt, Add, Swap and the AndMode setter mark the
 * container dirty; Clear does not. The type queries match the exact runtime type only.
 */
using System;
using System.Collections.Generic;
using Shared = ER.Shared;
using System.Collections;

namespace ER.Shared.Settings
{
    [Serializable]
        public class CRuleConditionsContainer : Shared.Common.IDirtyIndicatorHost, IEnumerable<IRuleConditionDesc>
    {
        /// <summary>
        /// Not serialized and not restored by any custom code here, so the field is null after
        /// binary deserialization until a host assigns one; the mutators check for that.
        /// </summary>
        [NonSerialized]
        private Shared.Common.CDirtyIndicator m_dirtyIndicator = new Shared.Common.CDirtyIndicator();

        /// <summary>
        /// Defaults to true; the parameterless constructor keeps that, and the other constructor
        /// takes the value given.
        /// </summary>
        bool m_bAndMode = true;
        private List<IRuleConditionDesc> m_data = new List<IRuleConditionDesc>();
    
        public CRuleConditionsContainer()
        {
        }

        public CRuleConditionsContainer(bool mode)
        {
            m_bAndMode = mode;
        }

        public bool AndMode
        {
            get
            {
                return m_bAndMode;
            }
            // Marks dirty even when the new value equals the current one.
            set
            {
                if (m_dirtyIndicator!=null)
                    m_dirtyIndicator.IsDirty = true;

                m_bAndMode = value;
            }
        }

        public int Count
        {
            get
            {
                return m_data.Count;
            }
        }

        public IRuleConditionDesc this[int iIndex]
        {
            get
            {
                return m_data[iIndex];
            }

        }

        public void RemoveAt(int iIndex)
        {
            m_data.RemoveAt(iIndex);

            if (m_dirtyIndicator != null)
                m_dirtyIndicator.IsDirty = true;
        }

        /// <summary>
        /// Shallow copy of the list only. AndMode is not copied, so the clone always starts at
        /// true, and calling this on a subclass still returns a plain CRuleConditionsContainer.
        /// </summary>
        public CRuleConditionsContainer Clone()
        {
            CRuleConditionsContainer l_container = new CRuleConditionsContainer();
            l_container.m_data.AddRange(m_data);
            return l_container;
        }

        /// <summary>
        /// A null condition throws before it is added; duplicates are accepted.
        /// </summary>
        public void Add(IRuleConditionDesc condition)
        {
            condition.DirtyIndicator = m_dirtyIndicator;
            m_data.Add(condition);

            if (m_dirtyIndicator != null)
                m_dirtyIndicator.IsDirty = true;
        }
        
        /// <summary>
        /// Exact type comparison; a null type throws only when the list has at least one item.
        /// </summary>
        public bool HasItemOfType(Type type)
        {
            foreach (IRuleConditionDesc condition in this)
            {
                if (type.Equals(condition.GetType()))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns null instead of an empty array when no condition has exactly type T.
        /// </summary>
        public T[] GetItemsOfType<T>() where T : class
        {
            List<T> l_results = new List<T>();

            foreach (IRuleConditionDesc condition in this)
            {
                if (typeof(T) == condition.GetType())
                {
                    l_results.Add(condition as T);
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
        /// An item missing from the list gives index -1 and the indexer throws; swapping an item
        /// with itself still marks dirty.
        /// </summary>
        public void Swap(IRuleConditionDesc lhs, IRuleConditionDesc rhs)
        {
            int l_iLeftIndex =  m_data.IndexOf(lhs);
            int l_iRightIndex =  m_data.IndexOf(rhs);

            IRuleConditionDesc l_lhs = m_data[l_iLeftIndex];
            m_data[l_iLeftIndex] = m_data[l_iRightIndex];
            m_data[l_iRightIndex] = l_lhs;

            if (m_dirtyIndicator != null)
                m_dirtyIndicator.IsDirty = true;
        }

        /// <summary>
        /// Returns early when the list is null and never marks dirty.
        /// </summary>
        public void Clear()
        {
            if (m_data == null)
                return;

            m_data.Clear();
         }

		#region IDirtyIndicatorHost Members

        public Shared.Common.CDirtyIndicator DirtyIndicator
		{
			get
			{
				return m_dirtyIndicator;
			}
			// Null entries are skipped when the new indicator is handed down.
			set
			{
				m_dirtyIndicator = value;
				foreach(var l_item in m_data)
				{
					if (l_item != null)
						l_item.DirtyIndicator = value;
				}
			}
		}

		#endregion

        #region IEnumerable<IRuleConditionDesc> Members

        public IEnumerator<IRuleConditionDesc> GetEnumerator()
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
    }
}
