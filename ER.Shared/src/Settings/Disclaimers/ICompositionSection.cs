/*
 * Read-only view of one composition section: its visibility, content, options and display name.
 */
namespace ER.Shared.Settings.Disclaimers
{
    public interface ICompositionSection
    {
        bool Visible { get; }
        string Content { get; }
        CompositionSectionOptions Options { get; }
        string DisplayName { get; }
    }
}
