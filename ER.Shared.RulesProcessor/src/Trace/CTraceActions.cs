/*
 * Ordered list of action trace nodes. AddAction either wraps a new action in a node and returns
 * that node, or adds a node built elsewhere. ToString renders one line per item of NodesData, each
 * led by the given number of spaces and ended by "\n".
 */
using System;
using System.Collections.Generic;
using System.Text;
using C2Common.Containers;

namespace ER.Shared.RulesProcessor.Trace
{
	[Serializable]
	public class CTraceActions : IEnumerable<CTreeNode<CTraceItemAction>>
	{
		protected CTreeNodesList<CTraceItemAction> m_actions = new CTreeNodesList<CTraceItemAction>();

		public int Count
		{
			get
			{
				return m_actions.Count;
			}
		}

		public CTreeNode<CTraceItemAction> AddAction(CTraceItemAction action)
		{
			CTreeNode<CTraceItemAction> node = new CTreeNode<CTraceItemAction>(action);
			m_actions.Add(node);
			return node;
		}

		public void AddAction(CTreeNode<CTraceItemAction> node)
		{
			m_actions.Add(node);
		}

		public string ToString(int iIntendation)
		{
			StringBuilder strb = new StringBuilder();
			
			foreach (var action in m_actions.NodesData)
			{
				// A zero or negative indentation writes no leading spaces.
				if (iIntendation > 0)
					strb.Append(' ', iIntendation);

				strb.Append(action.Description);
				strb.Append("\n");
			};

			return strb.ToString();
		}

		#region IEnumerable<CTreeNode<CTraceItemAction>> Members

		public IEnumerator<CTreeNode<CTraceItemAction>> GetEnumerator()
		{
			return m_actions.GetEnumerator();
		}

		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return m_actions.GetEnumerator();
		}

        #endregion
    }
}
