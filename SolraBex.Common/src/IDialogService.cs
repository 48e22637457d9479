using SolraBex.Common.Mvvm;

namespace SolraBex.Common
{
    /// <summary>
    /// Shows the dialog that belongs to a view model; the admin program supplies the implementation.
    /// </summary>
    public interface IDialogService
    {
        /// <summary>
        /// Returns the dialog's result: true for OK, false for cancel, null when closed without a choice.
        /// </summary>
        bool? ShowDialog(ViewModelBase viewModel);
    }
}
