/*
 * Trace record of one rule: its name, its ID, whether it was selected for processing, and separate
 * trace lists for its conditions, exceptions and actions, each created along with the record.
 * ToString renders the three lists as titled sections.
 */
using System;
using System.Text;

namespace ER.Shared.RulesProcessor.Trace
{
	[Serializable]
	public class CTraceItemRule
	{
		private string m_strRuleName;
		private string m_strRuleID;
		private bool m_bSelectedForProcessing = false;
		private CTraceConditions m_treeConditions = new CTraceConditions();
		private CTraceExceptions m_treeExceptions = new CTraceExceptions();
		private CTraceActions m_treeActions = new CTraceActions();

		public CTraceItemRule(string strRuleName, string strRuleID)
		{
			m_strRuleName = strRuleName;
			m_strRuleID = strRuleID;
		}

		public string RuleID
		{
			get
			{
				return m_strRuleID;
			}
		}

		public CTraceConditions TreeConditions
		{
			get
			{
				return m_treeConditions;
			}
		}

		public CTraceExceptions TreeExceptions
		{
			get
			{
				return m_treeExceptions;
			}
		}

		public CTraceActions TreeActions
		{
			get
			{
				return m_treeActions;
			}
		}

		public string RuleName
		{
			get
			{
				return m_strRuleName;
			}
		}

		public bool SelectedForProcessing
		{
			get
			{
				return m_bSelectedForProcessing;
			}
			set
			{
				m_bSelectedForProcessing = value;
			}
		}

		/// <summary>
		/// Each section is a heading at the given indentation, then the list rendered one space
		/// deeper, then an extra "\n", so sections are separated by a blank line. The condition and
		/// exception headings carry their outcome, the actions heading has none, and AndMode is not
		/// shown.
		/// </summary>
		public string ToString(int iIntendation)
		{
			StringBuilder strb = new StringBuilder();

			strb.Append(' ', iIntendation);
			strb.Append("CONDITIONS");
			strb.Append(m_treeConditions.Succeeded ? " - Succeeded" : " - Failed");
			strb.Append("\n");
			strb.Append(m_treeConditions.ToString(iIntendation + 1));
			strb.Append("\n");

			strb.Append(' ', iIntendation);
			strb.Append("EXCEPTIONS");
			strb.Append(m_treeExceptions.Succeeded ? " - Succeeded" : " - Failed");
			strb.Append("\n");
			strb.Append(m_treeExceptions.ToString(iIntendation + 1));
			strb.Append("\n");

			strb.Append(' ', iIntendation);
			strb.Append("ACTIONS");
			strb.Append("\n");
			strb.Append(m_treeActions.ToString(iIntendation + 1));
			strb.Append("\n");
			
			return strb.ToString();
		}
	}
}
