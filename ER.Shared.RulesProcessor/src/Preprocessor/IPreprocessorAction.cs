/*
 * Describes a preprocessor action, exposing nothing beyond a read-only string ID.
 */
namespace ER.Shared.RulesProcessor.Preprocessor
{
	public interface IPreprocessorAction
	{
		string ID
		{
			get;
		}
	}
}
