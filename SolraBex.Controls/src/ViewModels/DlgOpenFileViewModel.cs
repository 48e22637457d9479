/*
 * Holds the filter and default extension for an open-file dialog and receives the chosen path in
 * FileName, which is settable from outside.
 */
namespace SolraBex.Controls.ViewModels
{
    using SolraBex.Common.Mvvm;    

    public class DlgOpenFileViewModel : ViewModelBase
    {
        public string Filter { get; protected set; }
        public string DefaultExtension { get; protected set; }

        public string FileName { get; set; }

        public DlgOpenFileViewModel(string strFilter, string strDefaultExtension)
        {
            this.Filter = strFilter;
            this.DefaultExtension = strDefaultExtension;
        }
    }
}
