/*
 * Serializable trace entry holding a fixed description of one action.
 */
using System;

namespace ER.Shared.RulesProcessor.Trace
{
	[Serializable]
	public class CTraceItemAction
	{
		string m_strDescription;

		public CTraceItemAction(string strDescription)
		{
			m_strDescription = strDescription;
		}

		public string Description
		{
			get
			{
				return m_strDescription;
			}
		}
	}
}
