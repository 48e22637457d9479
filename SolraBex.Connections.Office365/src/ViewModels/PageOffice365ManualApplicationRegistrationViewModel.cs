/*
 * Connects the manual application registration wizard page to the connection's
 * ManualConfiguration. The constructor copies the six stored settings into the content control
 * view model: email, tenant, client id, secret, thumbprint and the secret-versus-certificate
 * choice. OnPageLeaving copies them back. Values return to the model only on a forward move that
 * passes the base checks and ValidateInput, so unvalidated input from this page never reaches it.
 */
using EVVEREL.Patterns;
using SolraBex.Connections.Office365.Models;
using SolraBex.Connections.Office365.Properties;
using SolraBex.Common;
using SolraBex.Common.Mvvm;
using SolraBex.Controls.ViewModels.Wizard;
using System;

namespace SolraBex.Connections.Office365.ViewModels
{
    public class PageOffice365ManualApplicationRegistrationViewModel : PageBaseViewModel
    {
        public PageOffice365ManualApplicationRegistrationViewModel(CtrlOffice365ManualApplicationRegistrationViewModel viewModel, Office365ConnectionModel connection, IDialogService serviceDialogs, IMessageBoxService serviceMessageBox) :
            base(Resources.IDS_PAGE_APPLICATION_DETAILS, serviceDialogs, serviceMessageBox)
        {
            // Both arguments are dereferenced right below and again in OnPageLeaving, so they are
            // checked before anything is stored.
            Ensure.ParamNotNull(connection, "connection");
            Ensure.ParamNotNull(viewModel, "viewModel");

            m_connection = connection;
            ContentControlViewModel = viewModel;

            // Pre-filling from the model means the page reopens showing what was saved on the last
            // forward move.
            ContentControlViewModel.UserEmailAddress = m_connection.ManualConfiguration.UserEmailAddress;
            ContentControlViewModel.TenantId = m_connection.ManualConfiguration.TenantId;
            ContentControlViewModel.ClientId = m_connection.ManualConfiguration.ClientId;
            ContentControlViewModel.ClientSecret = m_connection.ManualConfiguration.ClientSecret;
            ContentControlViewModel.CertificateThumbprint = m_connection.ManualConfiguration.CertificateThumbprint;
            ContentControlViewModel.IsClientSecretSelected = m_connection.ManualConfiguration.WithClientSecret;
        }
        public CtrlOffice365ManualApplicationRegistrationViewModel ContentControlViewModel { get; private set; }

        public override bool OnPageLeaving(bool bForward)
        {
            try
            {
                // The base class may veto leaving, and that veto wins before any validation or
                // saving here.
                if (!base.OnPageLeaving(bForward))
                {
                    return false;
                }

                // Going back skips validation and writes nothing to the model, so edits made on
                // this page are not kept there.
                if (!bForward)
                {
                    return true;
                }

                if (!ContentControlViewModel.ValidateInput())
                {
                    return false;
                }

                m_connection.ManualConfiguration.WithClientSecret = ContentControlViewModel.IsClientSecretSelected;
                m_connection.ManualConfiguration.ClientSecret = ContentControlViewModel.ClientSecret;
                m_connection.ManualConfiguration.CertificateThumbprint = ContentControlViewModel.CertificateThumbprint;
                m_connection.ManualConfiguration.UserEmailAddress = ContentControlViewModel.UserEmailAddress;
                m_connection.ManualConfiguration.ClientId = ContentControlViewModel.ClientId;
                m_connection.ManualConfiguration.TenantId = ContentControlViewModel.TenantId;

                return true;
            }
            catch (Exception exception)
            {
                // Any exception is shown to the user and turns into false, which keeps the wizard
                // on this page; fields written before the throw stay in the model.
                ServiceMessageBox.Show(exception, Resources.IDS_COMMAND_ERROR);
            }

            return false;
        }

        private readonly Office365ConnectionModel m_connection;
    }
}
