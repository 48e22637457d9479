namespace SolraBex.Common.Mvvm
{
    /// <summary>
    /// Base for view models.
    /// </summary>
    public class ViewModelBase : BindableBase
    {
        /// <summary>
        /// An empty property name tells bindings that every property may have changed.
        /// </summary>
        protected void OnAnyPropertyChanged()
        {
            OnPropertyChanged(string.Empty);
        }
    }
}
