/*
 * Lists the five ways header filters match a text pattern.
 */
namespace ER.Shared.Settings.Filters
{
    public enum EnumTextSearchOperator
    {
        Equals,
        Contains,
        StartsWith,
        EndsWith,
        MatchesRegularExpression
    }
}
