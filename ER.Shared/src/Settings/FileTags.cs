/*
 * Holds one fixed tag string as the constant UniqueFilename.
 */
namespace ER.Shared.Settings
{
    public static class FileTags
    {
        public const string UniqueFilename = "[C0DE2FILE05943]";
    }
}
