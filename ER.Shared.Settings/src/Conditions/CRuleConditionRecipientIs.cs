/*
 * Defines a condition on the message's recipients, holding a collection of user filters that share
 * the condition's dirty indicator. Its description is flat: leading text, then each filter's parts
 * with an "or" operator between consecutive filters. The exception flag is fixed at construction.
 */
using System;
using Shared = ER.Shared;

namespace ER.Shared.Settings.Conditions
{
     [Serializable]
	public class CRuleConditionRecipientIs : IRuleConditionDesc
    {
        /// <summary>
        /// Defaults to false with the parameterless constructor.
        /// </summary>
        private bool m_bIsException;
        private string m_strID = Guid.NewGuid().ToString(); 

        [NonSerialized]
        protected Shared.Common.CDirtyIndicator m_dirtyIndicator = new Shared.Common.CDirtyIndicator();
        /// <summary>
        /// Never replaced by this class; Filters exposes it for in-place edits.
        /// </summary>
        protected UserFilters.CUserFiltersCollection m_filters = new UserFilters.CUserFiltersCollection();
        
        public CRuleConditionRecipientIs()
        {
        }

        public CRuleConditionRecipientIs(bool bIsException)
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
                return "Scope of recipients";
            }
        }


        #endregion


        #region IRuleCondition Members
        /// <summary>
        /// With three filters the parts come out as leading text, F1, or, F2, or, F3, where each
        /// filter may add several parts; with no filters only the leading text remains.
        /// </summary>
        public CDescription Description
        {
            get
            {
                CDescription l_descr = new CDescription();
                l_descr.Add(new CDescriptionPartLeadingText("Recipient is"));
                
                for (int i= 0; i < m_filters.Count;i++)
                {
                    UserFilters.IUserFilter l_filter = m_filters[i];
                    l_descr.AddRange(l_filter.Description);

                    
                    // Adds "or" after every filter except the last, so there is never a trailing
                    // operator.
                    if (i < m_filters.Count - 1) // put "or"
                    {
                        l_descr.Add(new CDescriptionPartOperator("or"));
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
            // Passes the indicator, null included, to the filter collection.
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
