/*
 * Serializable trace entry for one condition: a description fixed at construction and a success
 * flag that starts false and can be changed later.
 */
using System;

namespace ER.Shared.RulesProcessor.Trace
{
	[Serializable]
	public class CTraceItemCondition
	{
		bool m_bSucceeded = false;
		string m_strDescription;

		public CTraceItemCondition(string strDescription)
		{
			m_strDescription = strDescription;
		}

		public bool Succeeded
		{
			get
			{
				return m_bSucceeded;
			}

			set
			{
				m_bSucceeded = value;
			}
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
