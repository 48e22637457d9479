using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;

namespace EVVEREL.Graph.Client.Services.Applications
{
    public interface IApplicationsService
    {
        /// <summary>
        /// Registers a single-tenant application with the certificate as its credential and adds
        /// its service principal to the tenant.
        /// </summary>
        Task<ApplicationDesc> InstallSingleTenantAsync(ApplicationCreateRequest request, X509Certificate2 certificate, CancellationToken cancellationToken);

        /// <summary>
        /// Deletes the application with the given directory object id.
        /// </summary>
        Task UninstallAsync(string strObjectId, CancellationToken cancellationToken);
    }
}
