/*
 * Ordered list of condition trace nodes, together with an and-mode flag and an overall outcome
 * that starts as succeeded. Conditions are added as new nodes or as prebuilt ones. ToString writes
 * one line per item of NodesData with its description followed by " - succeeded" or " - failed".
 */
using C2Common.Containers;
using System;
using System.Collections.Generic;
using System.Text;

namespace ER.Shared.RulesProcessor.Trace
{
	[Serializable]
	public class CTraceConditions : IEnumerable<CTreeNode<CTraceItemCondition>>
	{
		protected bool m_bAndMode;
		protected CTreeNodesList<CTraceItemCondition> m_conditions = new CTreeNodesList<CTraceItemCondition>();
		/// <summary>
		/// Starts true; CTraceExceptions sets it to false in its constructor.
		/// </summary>
		protected bool m_bSucceeded = true;

		public bool AndMode
		{
			get
			{
				return this.m_bAndMode;
			}
			set
			{
				this.m_bAndMode = value;
			}
		}

		public bool Succeeded
		{
			get
			{
				return this.m_bSucceeded;
			}
			set
			{
				this.m_bSucceeded = value;
			}
		}

		public int Count
		{
			get
			{
				return m_conditions.Count;
			}
		}

		public CTreeNode<CTraceItemCondition> AddCondition(CTraceItemCondition condition)
		{
			CTreeNode<CTraceItemCondition> node = new CTreeNode<CTraceItemCondition>(condition);
			m_conditions.Add(node);
			return node;
		}

		public void AddCondition(CTreeNode<CTraceItemCondition> node)
		{
			m_conditions.Add(node);
		}

		/// <summary>
		/// Example: indentation 2 and a failed condition "Subject contains X" yield "  Subject
		/// contains X - failed\n"; zero or negative indentation adds no spaces.
		/// </summary>
		public string ToString(int iIntendation)
		{
			StringBuilder strb = new StringBuilder();

			foreach (var condition in m_conditions.NodesData)
			{
				if (iIntendation > 0)
					strb.Append(' ', iIntendation);

				strb.Append(condition.Description);
				strb.Append(condition.Succeeded ? " - succeeded" : " - failed");
				strb.Append("\n");
			};

			return strb.ToString();
		}

		#region IEnumerable<CTreeNode<CTraceItemCondition>> Members

		public IEnumerator<CTreeNode<CTraceItemCondition>> GetEnumerator()
		{
			return m_conditions.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return m_conditions.GetEnumerator();
		}

		#endregion
	}
}
