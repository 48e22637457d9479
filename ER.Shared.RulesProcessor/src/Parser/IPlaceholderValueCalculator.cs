namespace ER.Shared.RulesProcessor.Parser
{
	/// <summary>
	/// calculates the value of a placeholder
	/// </summary>
	public interface IPlaceholderValueCalculator
	{
		/// <summary>
		/// Call before reading Result, which holds the value for the last placeholder processed.
		/// </summary>
		void Proceed(Common.IPlaceholderDesc placeholder);

		IPlaceholderValue Result
		{
			get;
		}
	}
}
