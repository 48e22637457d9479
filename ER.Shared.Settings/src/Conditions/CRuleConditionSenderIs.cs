/*
 * Defines a condition on the message sender that mirrors the recipient condition: a filter
 * collection sharing the dirty indicator, and an exception flag fixed at construction. Unlike the
 * recipient version, its description nests the filter parts as children of the leading text. The
 * returned description therefore holds only one top-level part.
 */
using System;
using Shared = ER.Shared;

namespace ER.Shared.Settings.Conditions
{
     [Serializable]
	public class CRuleConditionSenderIs : IRuleConditionDesc
    {
        /// <summary>
        /// Defaults to false unless the constructor with the flag is used.
        /// </summary>
        private bool m_bIsException;
        private string m_strID = Guid.NewGuid().ToString(); 

        [NonSerialized]
        protected Shared.Common.CDirtyIndicator m_dirtyIndicator = new Shared.Common.CDirtyIndicator();
        /// <summary>
        /// Created once; Filters returns this same collection for editing.
        /// </summary>
        protected UserFilters.CUserFiltersCollection m_filters = new UserFilters.CUserFiltersCollection();
        
        public CRuleConditionSenderIs()
        {
        }

        public CRuleConditionSenderIs(bool bIsException)
        {
            m_bIsException = bIsException;
        }

        public UserFilters.CUserFiltersCollection Filters
        {
            get
            {
                return m_filters;
            }
        }

        #region IRuleCondition Members

        public string DisplayName
        {
            get
            {
                return "Scope of senders";
            }
        }

        #endregion


        #region IRuleCondition Members
        /// <summary>
        /// A new description is built on every read, so editing the filters is reflected next time
        /// without any caching.
        /// </summary>
        public CDescription Description
        {
            get
            {
                CDescription l_descr = new CDescription();
                CDescriptionPartLeadingText l_leadingText = new CDescriptionPartLeadingText("Sender is ");

                l_descr.Add(l_leadingText);
                // Children can be set after the part is added, because the description holds a
                // reference to the same object.
                l_leadingText.Children = new CDescription();

                for (int i= 0; i < m_filters.Count;i++)
                {
                    UserFilters.IUserFilter l_filter = m_filters[i];
                    l_leadingText.Children.AddRange(l_filter.Description);
                    
                    // Places "or" only between filters; for example, two filters give F1, or, F2
                    // inside the children.
                    if (i < m_filters.Count - 1) // put "or"
                    {
                        l_leadingText.Children.Add(new CDescriptionPartOperator("or"));
                    }
                }

                return l_descr;

            }
        }
        #endregion

         #region IDirtyIndicatorHost Members

        /// <summary>
        /// Gets or sets Dirty indicator object
        /// </summary>
        public Shared.Common.CDirtyIndicator DirtyIndicator
        {
            get
            {
                return m_dirtyIndicator;
            }
            // Forwards the indicator, which may be null, so filter edits mark the same object as
            // this condition.
            set
            {
                m_dirtyIndicator = value;
                m_filters.DirtyIndicator = value;
            }
        }

        #endregion

        #region IRuleCondition Members
        public string ID
        {
            get
            {
                return m_strID;
            }
        }
        #endregion

    }
}
