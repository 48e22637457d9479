/*
 * Wizard page that wraps the credentials form. It prefills the form from the connection model or,
 * when no principal name is stored yet, from the signed-in Windows user. It copies the name and
 * password back into the model when the user moves forward past valid input.
 */
namespace SolraBex.Connections.OnPremises.ViewModels
{
    using EVVEREL.Interop;
    using EVVEREL.Patterns;
    using SolraBex.Common;
    using SolraBex.Common.Mvvm;
    using SolraBex.Connections.OnPremises.Models;
    using SolraBex.Controls.ViewModels.Wizard;

    public class PageOnPremisesCredentialsViewModel : PageBaseViewModel
    {
        protected readonly OnPremisesConnectionModel m_connection;

        public PageOnPremisesCredentialsViewModel(
            CtrlOnPremisesCredentialsViewModel viewModel,
            OnPremisesConnectionModel connection,
            IDialogService serviceDialogs,
            IMessageBoxService serviceMessageBox)
            : base(
                Properties.Resources.IDS_PAGE_CREDENTIALS,
                serviceDialogs,
                serviceMessageBox)
        {
            Ensure.ParamNotNull(connection, "connection");
            Ensure.ParamNotNull(viewModel, "viewModel");

            m_connection = connection;

            ContentControlViewModel = viewModel;
            if (string.IsNullOrEmpty(connection.UserPrincipalName))
            {
                // GetUserNameEx with the user principal name format gives the current Windows
                // account's name, and both password fields are cleared so the user must type them.
                ContentControlViewModel.UserPrincipalName = Secur32.GetUserNameEx(Secur32.EXTENDED_NAME_FORMAT.NameUserPrincipal);
                ContentControlViewModel.UserPassword = string.Empty;
                ContentControlViewModel.ConfirmedPassword = string.Empty;
            }
            else
            {
                ContentControlViewModel.UserPrincipalName = connection.UserPrincipalName;
                ContentControlViewModel.UserPassword = connection.UserPassword;
                // The stored password also fills the confirmation, so revisiting the page passes
                // the match check without retyping.
                ContentControlViewModel.ConfirmedPassword = connection.UserPassword;
            }
        }

        public CtrlOnPremisesCredentialsViewModel ContentControlViewModel { get; private set; }

        public override bool OnPageLeaving(bool bForward)
        {
            if (!base.OnPageLeaving(bForward)) return false;

            // Moving back returns true at once, with no checks and no write to the model.
            if (!bForward) return true;

            if (!ContentControlViewModel.ValidateInput()) return false;

            m_connection.UserPrincipalName = ContentControlViewModel.UserPrincipalName;
            m_connection.UserPassword = ContentControlViewModel.UserPassword;

            return true;
        }
    }
}
