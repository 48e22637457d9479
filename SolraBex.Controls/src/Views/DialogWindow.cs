using System.ComponentModel;
using System.Windows;
using SolraBex.Controls.ViewModels;

namespace SolraBex.Controls.Views
{
    /// <summary>
    /// Window for a DialogViewModel set as its DataContext: the view model's close request sets
    /// DialogResult, and the view model may refuse the closing.
    /// </summary>
    public class DialogWindow : Window
    {
        public DialogWindow()
        {
            DataContextChanged += OnDataContextChanged;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is DialogViewModel oldViewModel)
            {
                oldViewModel.OnViewModelClose -= OnViewModelClose;
            }
            if (e.NewValue is DialogViewModel newViewModel)
            {
                newViewModel.OnViewModelClose += OnViewModelClose;
            }
        }

        private void OnViewModelClose(object sender, ViewModelCloseEventArgs e)
        {
            // Setting DialogResult closes a window shown with ShowDialog.
            DialogResult = e.DialogResult;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            if (DataContext is DialogViewModel viewModel && !viewModel.OnClosing(DialogResult))
            {
                e.Cancel = true;
            }
        }
    }
}
