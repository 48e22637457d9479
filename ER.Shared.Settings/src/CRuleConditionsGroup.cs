/*
 * Makes a condition that is itself a condition container, so a group can sit inside another
 * container's list like any other condition. It starts in non-AND mode, unlike its base, and
 * carries its own GUID as ID. Its description joins the descriptions of its child conditions.
 */
using System;
using System.Text;
using Shared = ER.Shared;

namespace ER.Shared.Settings
{
     [Serializable]
    public class CRuleConditionsGroup : CRuleConditionsContainer, IRuleConditionDesc
	{
        /// <summary>
        /// A new GUID per instance; binary deserialization restores the stored value instead.
        /// </summary>
        private string m_strID = Guid.NewGuid().ToString(); 

		/// <summary>
		/// The base AndMode setter marks the indicator created by the base initializer, so every
		/// new group starts out dirty.
		/// </summary>
		public CRuleConditionsGroup()
		{
			AndMode = false;
		}

        #region IRuleCondition Members

        public string DisplayName
        {
            get
            {
                return "Conditions Group";
            }
        }


        #endregion

        #region IRuleCondition Members
        /// <summary>
        /// Each child's Description object is appended through its ToString, separated by "; ". An
        /// empty group yields a link with empty text.
        /// </summary>
        public CDescription Description
        {
            get
            {
                CDescription l_descr = new CDescription();
                l_descr.Add(new CDescriptionPartLeadingText("Conditions Group"));
                StringBuilder l_sb = new StringBuilder();
                foreach (IRuleConditionDesc l_cond in this)
                {
                    if (l_sb.Length > 0)
                        l_sb.Append("; ");

                    l_sb.Append( l_cond.Description);
                }
                l_descr.Add(new CDescriptionPartLink(l_sb.ToString(), this));
                return l_descr;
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
