/*
 * Registers and deletes applications through the Graph client passed in at construction.
 * Installing posts an application that only the home tenant's accounts can sign in to, with the
 * certificate's public data as a key valid for the certificate's own period. It then posts a
 * service principal for the new AppId. The result keeps the object id, which uninstalling needs,
 * and the application id.
 */
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Graph;
using Microsoft.Graph.Models;

namespace EVVEREL.Graph.Client.Services.Applications
{
    /// <summary>
    /// Application registrations in the signed-in tenant, through Microsoft Graph.
    /// </summary>
    public class ApplicationsService : IApplicationsService
    {
        private readonly GraphServiceClient m_graphClient;

        public ApplicationsService(GraphServiceClient graphClient)
        {
            m_graphClient = graphClient;
        }

        public async Task<ApplicationDesc> InstallSingleTenantAsync(ApplicationCreateRequest request, X509Certificate2 certificate, CancellationToken cancellationToken)
        {
            // SignInAudience AzureADMyOrg limits sign-in to the home tenant.
            var application = new Application
            {
                DisplayName = request.ApplicationName,
                SignInAudience = "AzureADMyOrg",
                KeyCredentials = new List<KeyCredential>
                {
                    new KeyCredential
                    {
                        // The raw certificate data holds only the public part. With Usage Verify,
                        // signatures made with the matching private key are checked against it.
                        Type = "AsymmetricX509Cert",
                        Usage = "Verify",
                        Key = certificate.GetRawCertData(),
                        StartDateTime = certificate.NotBefore,
                        EndDateTime = certificate.NotAfter
                    }
                }
            };

            // If this call succeeds but the service principal call throws, the application stays
            // registered without a principal.
            Application created = await m_graphClient.Applications.PostAsync(application, cancellationToken: cancellationToken);
            // The service principal makes the application usable in the tenant.
            await m_graphClient.ServicePrincipals.PostAsync(new ServicePrincipal { AppId = created.AppId }, cancellationToken: cancellationToken);

            // Id is the directory object id that UninstallAsync takes, and AppId is the client id.
            return new ApplicationDesc(created.Id, created.AppId);
        }

        public async Task UninstallAsync(string strObjectId, CancellationToken cancellationToken)
        {
            // The application is deleted by its object id, not its application id.
            await m_graphClient.Applications[strObjectId].DeleteAsync(cancellationToken: cancellationToken);
        }
    }
}
