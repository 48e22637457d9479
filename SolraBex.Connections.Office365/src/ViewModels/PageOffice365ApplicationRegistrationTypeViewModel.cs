/*
 * Wizard page that wraps the registration-type control and copies its state to and from
 * Office365ConnectionModel. The constructor prefills the email address and manual flag.
 * OnPageEntered reloads the token, login state and cloud each time, because the cloud page can
 * change them in between. Leaving backward saves the token and email without validation. Leaving
 * forward requires ValidateInput, then stores the manual flag and, when logged in, the token,
 * email and tenant.
 */
using EVVEREL.Patterns;
using SolraBex.Connections.Office365.Models;
using SolraBex.Common;
using SolraBex.Common.Mvvm;
using SolraBex.Controls.ViewModels.Wizard;
using System;

namespace SolraBex.Connections.Office365.ViewModels
{
    public class PageOffice365ApplicationRegistrationTypeViewModel : PageBaseViewModel
    {
        public CtrlOffice365ApplicationRegistrationTypeViewModel ContentControlViewModel { get; private set; }

        public PageOffice365ApplicationRegistrationTypeViewModel(
            CtrlOffice365ApplicationRegistrationTypeViewModel viewModel,
            Office365ConnectionModel connection,
            IDialogService serviceDialogs,
            IMessageBoxService serviceMessageBox)
            :base(Properties.Resources.IDS_PAGE_APPLICATION_REGISTRATION, serviceDialogs, serviceMessageBox)
        {
            Ensure.ParamNotNull(connection, nameof(connection));
            Ensure.ParamNotNull(viewModel, nameof(viewModel));

            ContentControlViewModel = viewModel;

            m_connection = connection;
            ContentControlViewModel.UserEmailAddress = m_connection.AutomaticConfiguration.UserEmailAddress;
            // Login state is reset here and recomputed from the stored token in OnPageEntered.
            ContentControlViewModel.IsUserLogged = false;
            ContentControlViewModel.IsManuallyRegistered = m_connection.IsManualConfiguration;
        }

        public override void OnPageEntered()
        {
            try
            {
                // Login state follows the stored token; for example, after the cloud page clears
                // the token on a cloud change, the user shows as not logged in.
                ContentControlViewModel.IsUserLogged = (m_connection.AutomaticConfiguration.OAuthToken != null ? true : false);
                ContentControlViewModel.OAuthToken = m_connection.AutomaticConfiguration.OAuthToken;
                // The control needs the current cloud before its login command runs, because the
                // cloud selects the token provider.
                ContentControlViewModel.Cloud = m_connection.Cloud;
            }
            catch
            {
            }

            base.OnPageEntered();
        }

        public override bool OnPageLeaving(bool bForward)
        {
            try
            {
                if (!base.OnPageLeaving(bForward))
                {
                    return false;
                }

                // Going back stores the current token and email without validation, so a login
                // survives a round trip through earlier pages.
                if (!bForward)
                {
                    // move back

                    m_connection.AutomaticConfiguration.OAuthToken = ContentControlViewModel.OAuthToken;
                    m_connection.AutomaticConfiguration.UserEmailAddress = ContentControlViewModel.UserEmailAddress;

                    return true;
                }

                if (!ContentControlViewModel.ValidateInput())
                {
                    return false;
                }

                // Move forward

                m_connection.IsManualConfiguration = ContentControlViewModel.IsManuallyRegistered;
                // When the user is not logged in, such as in manual mode, the existing automatic
                // configuration is left untouched.
                if (ContentControlViewModel.IsUserLogged)
                {
                    m_connection.AutomaticConfiguration.OAuthToken = ContentControlViewModel.OAuthToken;
                    m_connection.AutomaticConfiguration.UserEmailAddress = ContentControlViewModel.UserEmailAddress;
                    // The tenant ID is taken from the token the user signed in with.
                    m_connection.AutomaticConfiguration.TenantId = ContentControlViewModel.OAuthToken.TenantId;
                }

                return true;
            }
            catch (Exception ex)
            {
                ServiceMessageBox.Show(ex, Properties.Resources.IDS_COMMAND_ERROR);
            }

            return false;
        }

        private readonly Office365ConnectionModel m_connection;
    }
}
