namespace ER.Shared.HtmlDom.CSS
{
    /// <summary>
    /// The rules processor names this namespace in a using line but uses nothing from it; a
    /// namespace exists for other assemblies only through a type in it.
    /// </summary>
    internal static class CNamespace
    {
    }
}
