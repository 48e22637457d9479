/*
 * Defines a condition that matches messages on a list of keywords, with a flag for removing the
 * found phrases from the message. The keyword container gets the same dirty indicator the
 * condition holds. The description lists the keywords in container order.
 */
using System;

using Shared = ER.Shared;
using System.Text;
using ER.Shared.Settings.Phrases;

namespace ER.Shared.Settings.Conditions
{
    [Serializable]
    public class CRuleConditionFindKeywords : IRuleConditionDesc
    {
        private bool m_bRemoveFoundPhrasesFromMessage;
        /// <summary>
        /// Fixed at construction; the parameterless constructor leaves it false.
        /// </summary>
        private bool m_bIsException;
        private string m_strID = Guid.NewGuid().ToString();

        [NonSerialized]
        protected Shared.Common.CDirtyIndicator m_dirtyIndicator = new Shared.Common.CDirtyIndicator();
        /// <summary>
        /// Created once and never replaced, because Conditions has no setter, so callers edit the
        /// list in place.
        /// </summary>
        private CKeywordDescContainer m_conditions = new CKeywordDescContainer();

        public CRuleConditionFindKeywords()
        {
        }

        public CRuleConditionFindKeywords(bool bIsException)
        {
            m_bIsException = bIsException;
        }

        /// <summary>
        /// The setter marks dirty even when the value does not change; it stores first and then
        /// marks, while most setters in these files mark first.
        /// </summary>
        public bool RemoveFoundPhrasesFromMessage
        {
            get
            {
                return m_bRemoveFoundPhrasesFromMessage;
            }
            set
            {
                m_bRemoveFoundPhrasesFromMessage = value;
                if (m_dirtyIndicator!=null)
                    m_dirtyIndicator.IsDirty = true;
            }
        }

        public CKeywordDescContainer Conditions
        {
            get
            {
                return m_conditions;
            }
        }                 

        #region IRuleCondition Members

        public string DisplayName
        {
            get
            {
                return "Keywords";
            }
        }


        #endregion

        #region IRuleCondition Members
        /// <summary>
        /// Keywords "alpha" and "beta" give the link text "alpha; beta"; an empty container gives a
        /// link with empty text.
        /// </summary>
        public CDescription Description
        {
            get
            {
                CDescription l_descr = new CDescription();
                l_descr.Add(new CDescriptionPartLeadingText("Message contains keywords"));

                StringBuilder l_sb = new StringBuilder();
                foreach (CKeywordDesc l_cond in m_conditions)
                {
                    if (l_sb.Length > 0)
                        l_sb.Append("; ");

                    l_sb.Append(l_cond.Keyword);
                }
                l_descr.Add(new CDescriptionPartLink(l_sb.ToString(), this));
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
            // The same object, which may be null, goes to the keyword container, so keyword edits
            // report where this condition reports.
            set
            {
                m_dirtyIndicator = value;
                m_conditions.DirtyIndicator = value;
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
