/*
 * Keeps a named, ordered list of placeholder descriptions, plus a separate list of nested
 * containers that lookups also search. Items enter through Add, which skips any item the list
 * already contains, and nested containers enter through AddSubcontainer. FindPlaceholderByName
 * checks this list first and then each subcontainer in the order they were added, recursing
 * through the interface. The two lists are independent: subcontainers are neither counted nor
 * enumerated with the items.
 */
using System;
using System.Collections.Generic;
using ER.Shared.Common;
using ER.Shared.Placeholders;
using ER.Shared.Settings;

namespace EVVEREL.Settings
{
    public class CEditorPlaceholderPrototypes : List<IPlaceholderDesc>, IPlaceholdersPrototypes, IEnumerable<IPlaceholderDesc>, System.Collections.IEnumerable

    {
        public CEditorPlaceholderPrototypes(string strName)
        {
            _strName = strName;
        }

        /// <summary>
        /// This hides List.Add rather than overriding it, so the duplicate check runs only when the
        /// call is made through this class type; a call through List&lt;T&gt; or IList adds
        /// unconditionally.
        /// </summary>
        new public void Add(IPlaceholderDesc item)
        {
            if (!Contains(item))
                base.Add(item);
        }

        public void AddSubcontainer(EVVEREL.Settings.CEditorPlaceholderPrototypes container)
        {
            _subcontainers.Add(container);
        }

        public void SortItemsAlphabetically()
        {
            base.Sort(Comparer);
        }
        /// <summary>
        /// Compares by DisplayName with current-culture rules, so the sorted order can differ
        /// between machines that use different cultures.
        /// </summary>
        private int Comparer(IPlaceholderDesc x, IPlaceholderDesc y)
        {
            return StringComparer.CurrentCulture.Compare(x.DisplayName, y.DisplayName);
        }

        public string Name
        {
            get
            {
                return _strName;
            }
        }

        public IEnumerable<IPlaceholdersPrototypes> SubContainers
        {
            get
            {
                return _subcontainers;
            }
        }

        /// <summary>
        /// The search is depth-first and the first match wins: "counter" matches "Counter" here
        /// before any subcontainer is tried. Null is returned only after every subcontainer has
        /// also returned null.
        /// </summary>
        public IPlaceholderDesc FindPlaceholderByName(string strName)
        {
            foreach (IPlaceholderDesc placeholder in this)
            {
                if (string.Compare(placeholder.DisplayName, strName, true) == 0)
                    return placeholder;
            }

            foreach (IPlaceholdersPrototypes subcontainer in _subcontainers)
            {
                IPlaceholderDesc desc = subcontainer.FindPlaceholderByName(strName);
                if (desc != null)
                    return desc;
            }

            return null;
        }

        new public IEnumerator<IPlaceholderDesc> GetEnumerator()
        {
            return base.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return base.GetEnumerator();
        }

        #region Private members
        private string _strName;
        /// <summary>
        /// Filled only by AddSubcontainer, with no duplicate check, so the same container can be
        /// searched twice.
        /// </summary>
        private List<IPlaceholdersPrototypes> _subcontainers = new List<IPlaceholdersPrototypes>();
        #endregion
    }
}
