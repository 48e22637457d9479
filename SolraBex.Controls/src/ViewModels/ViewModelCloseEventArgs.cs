/*
 * Carries the dialog result, possibly null, from a view model to whatever closes its view.
 */
using System;

namespace SolraBex.Controls.ViewModels
{
    public class ViewModelCloseEventArgs : EventArgs
    {
        public bool? DialogResult { get; private set; }

        public ViewModelCloseEventArgs(bool? result)
        {
            this.DialogResult = result;
        }
    }
}
