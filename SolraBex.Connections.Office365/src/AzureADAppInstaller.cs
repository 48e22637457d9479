/*
 * Installs and uninstalls an Azure AD application through Graph for a chosen Azure cloud, using an
 * OAuth token the caller already holds. Each public call builds a fresh Graph client through
 * GetApplicationsService. That method looks up the cloud's endpoint URL in the dictionary given to
 * the constructor and wraps the token in an in-memory provider. Uninstall reports any service
 * failure as false, while install lets exceptions reach the caller.
 */
using EVVEREL.Authentication;
using EVVEREL.Graph.Client;
using EVVEREL.Graph.Client.Services.Applications;
using EVVEREL.Patterns;
using Microsoft.Identity.Client;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;

namespace SolraBex.Connections.Office365
{
    public class AzureADAppInstaller : IAzureADAppInstaller
    {
        public AzureADAppInstaller(Dictionary<AzureCloudInstance, string> urlsGraphApiEndpoint)
        {
            Ensure.ParamNotNull(urlsGraphApiEndpoint, nameof(urlsGraphApiEndpoint));
            m_urlsGraphApiEndpoint = urlsGraphApiEndpoint;
        }

        public async Task<bool> UninstallAsync(
            OAuthToken authentication,
            AzureCloudInstance cloudInstance,
            ApplicationDesc applicationDesc,
            CancellationToken cancellationToken)
        {
            Ensure.ParamNotNull(authentication, nameof(authentication));
            Ensure.ParamNotNull(applicationDesc, nameof(applicationDesc));

            // The service is built before the try, so an unsupported cloud throws
            // NotSupportedException out of this method instead of returning false.
            var appService = GetApplicationsService(authentication, cloudInstance);

            try
            {
                // The application is identified only by its ObjectId; every exception from the
                // service call is turned into a false result.
                await appService.UninstallAsync(applicationDesc.ObjectId, cancellationToken);

                return true;
            }
            catch  
            {
                //... something went wrong
                return false;
            }
        }

        public async Task<ApplicationDesc> InstallAsync(
           OAuthToken authentication,
           AzureCloudInstance cloudInstance,
           ApplicationCreateRequest applicationCreateRequest,
           X509Certificate2 certificate,
           CancellationToken cancellationToken)
        {
            Ensure.ParamNotNull(authentication, nameof(authentication));
            Ensure.ParamNotNull(applicationCreateRequest, nameof(applicationCreateRequest));

            var appService = GetApplicationsService(authentication, cloudInstance);

            return await appService.InstallSingleTenantAsync(
                applicationCreateRequest,
                certificate,
                cancellationToken);
        }

        private IApplicationsService GetApplicationsService(OAuthToken authentication, AzureCloudInstance cloudInstance)
        {
            // The key is checked first, so a cloud with no configured endpoint gives
            // NotSupportedException instead of a dictionary lookup failure.
            if (!m_urlsGraphApiEndpoint.ContainsKey(cloudInstance))
            {
                throw new System.NotSupportedException();
            }

            // The token is wrapped as it is and is never refreshed, so it must still be valid for
            // the whole Graph call.
            var authProvider = new AuthenticationProvider(new TokenProviderFromMemory(authentication));
            var graphClient = new Microsoft.Graph.GraphServiceClient(
                    authProvider,
                    m_urlsGraphApiEndpoint[cloudInstance]);

            return new ApplicationsService(graphClient);
        }

        /// <summary>
        /// Token provider that hands back the same token on every request without contacting any
        /// authority.
        /// </summary>
        class TokenProviderFromMemory : ITokensProvider
        {
            public TokenProviderFromMemory(OAuthToken oAuthToken)
            {
                m_oAuthToken = oAuthToken;
            }

            public Task<OAuthToken> AcquireTokenAsync(CancellationToken cancellationToken)
            {
                return Task.FromResult(m_oAuthToken);
            }

            private readonly OAuthToken m_oAuthToken;
        }

        private readonly Dictionary<AzureCloudInstance, string> m_urlsGraphApiEndpoint;
    }
}
