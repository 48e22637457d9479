namespace ER.Shared.RulesProcessor.RTF
{
	/// <summary>
	/// position relative to an RTF body that is used for an insert operation
	/// </summary>
	/// <remarks>it is used to locate an anchor used for insertion</remarks>
	public enum EnumInsertPosition
	{
		/// <summary>
		/// anchor for insertion is located at the very beginning of a body
		/// </summary>
		AtTheBeginning,

		/// <summary>
		/// anchor for insertion is located at the very end of a body
		/// </summary>
		AtTheEnd
	}
}
