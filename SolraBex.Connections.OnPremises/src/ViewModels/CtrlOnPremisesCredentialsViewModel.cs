/*
 * Backs the credentials form, which collects a user principal name, a password and its
 * confirmation, and can fill the name from a user picker dialog. ValidateInput runs its checks in
 * order and stops at the first failure with a warning. After the local checks it binds to the
 * domain with the typed credentials and looks the user up by principal name. The user can continue
 * past a missing account only by answering Yes.
 */
namespace SolraBex.Connections.OnPremises.ViewModels
{
    using System;
    using System.DirectoryServices.AccountManagement;
    using System.Windows;

    using EVVEREL.Patterns;
    using SolraBex.Common;
    using SolraBex.Common.Mvvm;

    public class CtrlOnPremisesCredentialsViewModel : ViewModelBase
    {
        private readonly IDialogService m_dialogService;

        private readonly IMessageBoxService m_messageBoxService;

        private string m_strUserPrincipalName = string.Empty;

        private string m_strUserPassword = string.Empty;

        private string m_strConfirmedPassword = string.Empty;

        public string UserPrincipalName
        {
            get
            {
                return m_strUserPrincipalName;
            }

            set
            {
                // A null value is stored as is; any other value is trimmed first, so " name " is
                // kept as "name".
                if (value == null)
                {
                    SetProperty(ref m_strUserPrincipalName, value);
                }
                else
                {
                    SetProperty(ref m_strUserPrincipalName, value.Trim());
                }
            }
        }

        public string UserPassword
        {
            get
            {
                return m_strUserPassword;
            }

            set
            {
                SetProperty(ref m_strUserPassword, value);
            }
        }

        public string ConfirmedPassword
        {
            get
            {
                return m_strConfirmedPassword;
            }

            set
            {
                SetProperty(ref m_strConfirmedPassword, value);
            }
        }

        public RelayCommand CommandBrowseUser { get; private set; }

        public CtrlOnPremisesCredentialsViewModel(IMessageBoxService messageBoxService, IDialogService dialogService)
        {
            Ensure.ParamNotNull(messageBoxService, "messageBoxService");
            Ensure.ParamNotNull(dialogService, "dialogService");

            m_messageBoxService = messageBoxService;
            m_dialogService = dialogService;

            this.CommandBrowseUser = new RelayCommand(
                OnCommandBrowseUser);
        }

        public bool ValidateInput()
        {
            if (string.IsNullOrEmpty(UserPrincipalName))
            {
                m_messageBoxService.ShowWarning(Properties.Resources.IDS_ERROR_VALIDATE_ADMIN_UPN);
                return false;
            }

            if (string.IsNullOrEmpty(UserPassword))
            {
                m_messageBoxService.ShowWarning(Properties.Resources.IDS_ERROR_VALIDATE_EMPTY_PASSWORD);
                return false;
            }

            // Ordinal comparison makes the match case-sensitive, so Secret and secret count as a
            // mismatch.
            if (!string.Equals(UserPassword, ConfirmedPassword, StringComparison.Ordinal))
            {
                m_messageBoxService.ShowWarning(Properties.Resources.IDS_ERROR_VALIDATE_PASSWORDS_MISMATCH);
                return false;
            }

            // If the context or the lookup throws, the exception is dropped and validation still
            // returns true, so this check blocks only when the lookup finds no such user.
            try
            {
                // The context has no domain name given and authenticates with the typed name and
                // password.
                using (var context = new PrincipalContext(ContextType.Domain, null, UserPrincipalName, UserPassword))
                {
                    using (var user = UserPrincipal.FindByIdentity(context, IdentityType.UserPrincipalName, UserPrincipalName))
                    {
                        if (user==null)
                        {
                            string strWarningMessage = string.Format(
                                Properties.Resources.IDS_ERROR_VALIDATE_NOT_FOUND_UPN,
                                UserPrincipalName);

                            // Yes lets validation go on; No, Cancel or any other result keeps the
                            // user on the form.
                            if (MessageBoxResult.Yes != m_messageBoxService.ShowWarning(strWarningMessage, MessageBoxButton.YesNoCancel))
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            catch
            {
                // nothing to do
            }

            return true;
        }

        protected virtual void OnCommandBrowseUser()
        {
            try
            {
                var dlgAdUserPicker = new DlgAdUserPickerViewModel();

                // Comparing with true means both false and a null dialog result leave the name
                // unchanged.
                if (true != m_dialogService.ShowDialog(dlgAdUserPicker)) return;

                UserPrincipalName = dlgAdUserPicker.UserPrincipalName;
            }
            catch (Exception ex)
            {
                // Errors from creating or showing the dialog are reported here instead of reaching
                // the command's caller.
                m_messageBoxService.Show(ex, Properties.Resources.IDS_ERROR_COMMAND);
            }
        }
    }
}
