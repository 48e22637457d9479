/*
 * Registers a new Azure AD application for the automatic Office 365 setup as a critical wizard
 * step. ExecuteAsync generates a self-signed certificate named after the requested application. It
 * passes that certificate, with the connection's OAuth token and cloud, to
 * IAzureADAppInstaller.InstallAsync. It then records the returned ApplicationDesc, the token's
 * tenant id and the certificate thumbprint in AutomaticConfiguration. Progress and results go out
 * through State, Description and DetailsViewModel, and ResetState clears them for another attempt.
 */
using EVVEREL.Graph.Client.Services.Applications;
using EVVEREL.Patterns;
using SolraBex.Connections.Office365.Models;
using SolraBex.Connections.Office365.Properties;
using SolraBex.Common;
using SolraBex.Controls;
using SolraBex.Controls.UserControls;
using SolraBex.Controls.ViewModels.Wizard;
using System;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Documents;

namespace SolraBex.Connections.Office365.ViewModels
{
    public class StepOffice365ConfigurationRegisterApplicationViewModel : CtrlConfigurationStepViewModel
    {
        public StepOffice365ConfigurationRegisterApplicationViewModel(string strUrlLearnMoreOnError, IAzureADAppInstaller applicationSetup, ICertificateStore certificateStore, ApplicationCreateRequest applicationCreateRequest, Office365ConnectionModel connection, IDialogService dialogService) : 
            base (Resources.IDS_STEP_REGISTER_NOTSTARTED, dialogService)
        {
            // All four collaborators are used unconditionally in ExecuteAsync or the detail
            // builders; only the learn-more URL is left unchecked.
            Ensure.ParamNotNull(connection, "connection");
            Ensure.ParamNotNull(applicationSetup, "applicationSetup");
            Ensure.ParamNotNull(applicationCreateRequest, "applicationCreateRequest");
            Ensure.ParamNotNull(certificateStore, "certificateStore");

            m_connection            = connection;
            m_applicationCreateRequest   = applicationCreateRequest;
            m_applicationSetup      = applicationSetup;
            m_certificateStore      = certificateStore;
            m_strUrlLearnMoreOnError= strUrlLearnMoreOnError;
            IsCritical              = true;
        }
        public async override Task<bool> ExecuteAsync(CancellationToken cancellationToken)
        {
            try
            {
                State = ConfigurationState.InProgress;
                Description = Resources.IDS_STEP_REGISTER_INPROGRESS;
                // The certificate must exist before the install call because InstallAsync takes
                // it, and its thumbprint is saved on the connection once the install succeeds.
                X509Certificate2 certificate = m_certificateStore.GenerateSelfSignedCertificate(m_applicationCreateRequest.ApplicationName);

                ApplicationDesc
                    applicationDesc = await m_applicationSetup.InstallAsync(m_connection.AutomaticConfiguration.OAuthToken, m_connection.Cloud, m_applicationCreateRequest, certificate, cancellationToken);

                // The connection is written only after InstallAsync succeeds, so a failed or
                // cancelled install leaves AutomaticConfiguration as it was; the tenant id comes
                // from the OAuth token used for the install.
                m_connection.AutomaticConfiguration.TenantId = m_connection.AutomaticConfiguration.OAuthToken.TenantId;
                m_connection.AutomaticConfiguration.ApplicationDesc  = applicationDesc;
                m_connection.AutomaticConfiguration.CertificateThumbPrint = certificate.Thumbprint;
                Description = Resources.IDS_STEP_REGISTER_FINISHED;
                // GetSuccessDetails reads ApplicationDesc from the connection, so it must run
                // after the assignment above.
                DetailsViewModel = GetSuccessDetails();
                State = ConfigurationState.Finished;
                return true;
            }
            catch (Exception exception)
            {
                State = ConfigurationState.Failure;
                Description = Resources.IDS_STEP_REGISTER_ERROR;
                // A cancellation still sets Failure and the error description, but GetErrorDetails
                // returns null for it, so no error details are attached.
                DetailsViewModel = GetErrorDetails(exception);
            }
            return false;
        }
        public override void ResetState()
        {
            Description = Resources.IDS_STEP_REGISTER_NOTSTARTED;
            DetailsViewModel = null;
            State = ConfigurationState.NotStarted;
        }
        protected DlgConfigurationStepDetailsViewModel GetErrorDetails(Exception exception)
        {
            // TaskCanceledException derives from OperationCanceledException, so a token-driven
            // cancellation surfacing as either type yields null.
            if (exception is OperationCanceledException)
                return null;

            // The tenant id shown here is whatever AutomaticConfiguration held before this run,
            // because ExecuteAsync only updates it after a successful install.
            return new DlgConfigurationStepDetailsViewModel(ConfigurationState.Failure,
                new Inline[] 
                { 
                    new Run   (string.Format(Resources.IDS_STEP_REGISTER_DETAILS_ERROR, m_applicationCreateRequest.ApplicationName, m_connection.AutomaticConfiguration.TenantId, exception.Message)),
                    new LineBreak(),
                    new Weblink(m_strUrlLearnMoreOnError, Resources.IDS_LEARN_MORE)
                });
        }
        protected DlgConfigurationStepDetailsViewModel GetSuccessDetails()
        {
            return new DlgConfigurationStepDetailsViewModel(ConfigurationState.Finished,
                new Inline[]
                {
                    new Run(string.Format(Resources.IDS_STEP_REGISTER_DETAILS_SUCCESS, m_applicationCreateRequest.ApplicationName, m_connection.AutomaticConfiguration.TenantId, m_connection.AutomaticConfiguration.ApplicationDesc.ApplicationId)),
                });
        }

        private readonly IAzureADAppInstaller m_applicationSetup;
        private readonly ICertificateStore m_certificateStore;
        private readonly Office365ConnectionModel m_connection;
        private readonly ApplicationCreateRequest m_applicationCreateRequest;
        private readonly string m_strUrlLearnMoreOnError;
    }
}
