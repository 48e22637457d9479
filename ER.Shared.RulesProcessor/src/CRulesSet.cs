using System.Collections.Generic;

namespace ER.Shared.RulesProcessor
{
    /// <summary>
    /// A class representing the set of rules. This set will be used to add disclaimers for recepients included in the message.
    /// </summary>
    public class CRulesSet
    {
        #region Members
        /// <summary>
        /// Recipients that share this exact rule set.
        /// </summary>
        protected List<Common.IEmailPerson> m_listRecipients;
        protected CRulesVector m_listRules;
        #endregion
        #region Construction
        public CRulesSet()
        {
            m_listRecipients = new List<Common.IEmailPerson>();
            m_listRules = new CRulesVector();
        }

        /// <summary>
        /// The given vector is stored as passed, not copied.
        /// </summary>
        public CRulesSet(CRulesVector vecRules)
        {
            m_listRecipients = new List<Common.IEmailPerson>();
            m_listRules = vecRules;
        }
        #endregion
        #region Properties
        /// <summary>
        /// List of recepients use this disclaimer.
        /// </summary>
        public List<Common.IEmailPerson> Recipients
        {
            get
            {
                return m_listRecipients;
            }
        }

        /// <summary>
        /// Set of rules .
        /// </summary>
        public CRulesVector Rules
        {
            get
            {
                return m_listRules;
            }
        }
        #endregion
    }
}
