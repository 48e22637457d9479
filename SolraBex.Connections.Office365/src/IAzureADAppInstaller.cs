/*
 * Contract for creating an Azure AD application in a chosen cloud from an OAuth token, a creation
 * request and a certificate, and for removing one again given an ApplicationDesc such as
 * InstallAsync returns.
 */
using EVVEREL.Authentication;
using EVVEREL.Graph.Client.Services.Applications;
using Microsoft.Identity.Client;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;

namespace SolraBex.Connections.Office365
{
    public interface IAzureADAppInstaller
    {
        Task<ApplicationDesc> InstallAsync(OAuthToken authentication, AzureCloudInstance cloudInstance, ApplicationCreateRequest applicationCreateRequest, X509Certificate2 certificate, CancellationToken cancellationToken);

        Task<bool> UninstallAsync(OAuthToken authentication, AzureCloudInstance cloudInstance, ApplicationDesc applicationDesc, CancellationToken cancellationToken);
    }
}
