namespace ER.Shared.Settings.Phrases
{
	/// <summary>
	/// Defines the locations of a message that are searched for text
	/// </summary>
	public enum EnumTextSearchLocation
	{
		/// <summary>
		/// The values are separate bits, so a subject-and-body search can be stored as 0x03.
		/// </summary>
		locationSubject = 0x01,
		locationBody = 0x02
	}
}
