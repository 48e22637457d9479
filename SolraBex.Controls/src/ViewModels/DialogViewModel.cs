/*
 * Base for dialog view models: the OK and Cancel commands raise OnViewModelClose with a dialog
 * result of true or false, so a listener can close the view with that result.
 */
using System;

namespace SolraBex.Controls.ViewModels
{
    using SolraBex.Common;
    using SolraBex.Common.Mvvm;

    public abstract class DialogViewModel : ViewModelBase
    {
        public RelayCommand CommandOk { get; private set; }
        public RelayCommand CommandCancel { get; private set; }

        protected IDialogService DialogService { get; private set; }
        protected IMessageBoxService MessageBoxService { get; private set; }

        public event EventHandler<ViewModelCloseEventArgs> OnViewModelClose;

        protected DialogViewModel() : this(null, null) { }
        protected DialogViewModel(IDialogService serviceDialog, IMessageBoxService serviceMessageBox)
        {
            this.DialogService = serviceDialog;
            this.MessageBoxService = serviceMessageBox;
            this.CommandOk = new RelayCommand(OnCommandOk);
            this.CommandCancel = new RelayCommand(OnCommandCancel);
        }

        /// <summary>
        /// The default closing check accepts every result, including null; derived classes can
        /// override it to veto.
        /// </summary>
        public virtual bool OnClosing(bool? bDialogResult)
        {
            return true;
        }

        protected virtual void OnCommandOk()
        {
            try
            {
                // Exceptions thrown by close handlers are swallowed, so the command itself never
                // fails.
                this.PostViewModelClose(true);
            }
            catch { }
        }

        protected virtual void OnCommandCancel()
        {
            try
            {
                this.PostViewModelClose(false);
            }
            catch { }
        }

        protected void PostViewModelClose(bool? bDialogResult)
        {
            // With no subscriber, closing is a no-op.
            if (this.OnViewModelClose == null) return;
            this.OnViewModelClose.Invoke(this, new ViewModelCloseEventArgs(bDialogResult));
        }
    }
}
