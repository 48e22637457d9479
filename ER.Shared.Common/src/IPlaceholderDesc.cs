namespace ER.Shared.Common
{
    /// <summary>
    /// The formats a message body or a template comes in. The numbers are stored in old settings.
    /// </summary>
    public enum EnumMailFormat
    {
        PlainText = 0,
        HTML = 1,
        RTF = 2
    }

    /// <summary>
    /// A placeholder a template holds: both placeholder generations implement it.
    /// </summary>
    public interface IPlaceholderDesc
    {
        string DisplayName { get; }

        bool ExistInFormat(EnumMailFormat format);

        IPlaceholderDesc Clone();
    }

    /// <summary>
    /// Marks a placeholder that only the program itself inserts, not the template editor.
    /// </summary>
    public interface IPlaceholderDescInternal
    {
    }
}
