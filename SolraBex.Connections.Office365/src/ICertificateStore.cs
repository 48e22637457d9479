/*
 * Contract for adding certificates, finding one by thumbprint, and creating a self-signed
 * certificate from a common name.
 */
using System.Security.Cryptography.X509Certificates;

namespace SolraBex.Connections.Office365
{
    public interface ICertificateStore
    {
        void Add(X509Certificate2 certificate);

        X509Certificate2 Find(string strThumbprint);

        X509Certificate2 GenerateSelfSignedCertificate(string strCertificateCN);
    }
}
