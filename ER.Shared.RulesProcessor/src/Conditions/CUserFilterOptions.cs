/*
 * Holds the two flags that let the address classifier query ActiveDirectory; by default only
 * recipients are looked up.
 */
namespace ER.Shared.RulesProcessor.Conditions
{
	public class CUserFilterOptions
	{
		#region Constructor

		public CUserFilterOptions()
		{
			this.DeepSenderAdSearch = false;
			this.DeepRecipientAdSearch = true;
		}

		#endregion

		public bool DeepSenderAdSearch { get; set; }

		public bool DeepRecipientAdSearch { get; set; }
	}
}
