/*
 * Condition trace list for rule exceptions whose outcome starts as failed.
 */
using System;

namespace ER.Shared.RulesProcessor.Trace
{
	[Serializable]
	public class CTraceExceptions : CTraceConditions
	{
		#region Constructor

		public CTraceExceptions()
		{
			m_bSucceeded = false;
		}

		#endregion
	}
}
