/*
 * Placeholder node captioned "Loading..." with its checkbox turned off.
 */
namespace SolraBex.Controls.ViewModels
{
    public class C2TreeViewNodeLoading : C2TreeViewNode
    {
        public C2TreeViewNodeLoading() : base("Loading...")
        {
            HasCheckbox = false;
        }
    }
}
