namespace ER.Shared.RulesProcessor.Parser
{
    /// <summary>
    /// The value a placeholder was given: a string (CPlaceholderValueString) or an image
    /// (CPlaceholderValueImage).
    /// </summary>
    public interface IPlaceholderValue
    {
    }
}
