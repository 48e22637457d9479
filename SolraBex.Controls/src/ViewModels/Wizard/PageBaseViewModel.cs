/*
 * Base for wizard pages: a display name, access to the dialog and message box services, and two
 * hooks that DlgWizardViewModel calls around navigation.
 */
using SolraBex.Common;
using SolraBex.Common.Mvvm;
using EVVEREL.Patterns;

namespace SolraBex.Controls.ViewModels.Wizard
{
    public abstract class PageBaseViewModel : ViewModelBase
    {
        private string m_strDisplayName;
        public string DisplayName
        {
            get { return m_strDisplayName; }
            set { SetProperty(ref m_strDisplayName, value); }
        }

        protected IDialogService ServiceDialogs { get; private set; }
        protected IMessageBoxService ServiceMessageBox { get; private set; }

        protected PageBaseViewModel(string strTitle, IDialogService serviceDialogs, IMessageBoxService serviceMessageBox)
        {
            Ensure.ParamNotNull(serviceMessageBox, "serviceMessageBox");
            Ensure.ParamNotNull(serviceDialogs, "serviceDialogs");

            this.m_strDisplayName = strTitle;
            this.ServiceDialogs = serviceDialogs;
            this.ServiceMessageBox = serviceMessageBox;
        }

        /// <summary>
        /// By default the page can be left in either direction. bForward is true for Next, Enter
        /// and OK, and false for Previous.
        /// </summary>
        public virtual bool OnPageLeaving(bool bForward)
        {
            return true;
        }

        /// <summary>
        /// Called after the wizard's index changes to this page.
        /// </summary>
        public virtual void OnPageEntered() { }
    }
}
