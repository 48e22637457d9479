namespace ER.Shared.Settings
{
    /// <summary>
    /// Descriptions form a tree through Children, so a part can hold nested parts.
    /// </summary>
    public interface IDescriptionPart
    {
        string Value { get; }
        CDescription Children { get; set; }
    }
}
