/*
 * Makes a self-signed certificate with a new 2048-bit RSA key, signed with SHA-256 and PKCS#1
 * padding, for use as ApplicationsService's key credential.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace EVVEREL.Graph.Client.Services.Applications
{
    public static class X509CertificateGenerator
    {
        /// <summary>
        /// A self-signed RSA certificate with an exportable private key that is kept when stored.
        /// </summary>
        public static X509Certificate2 GenerateSelfSignedCertificate(string strSubject, DateTime validFrom, DateTime validTo)
        {
            using (RSA rsa = RSA.Create(2048))
            {
                var request = new CertificateRequest(strSubject, rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                using (X509Certificate2 certificate = request.CreateSelfSigned(validFrom, validTo))
                {
                    // The created certificate's key is tied to the RSA object disposed at the end
                    // of the using block. The certificate therefore goes through a PFX export,
                    // which yields a separate certificate whose key is exportable and persisted in
                    // the key store.
                    return new X509Certificate2(certificate.Export(X509ContentType.Pfx), (string)null,
                        X509KeyStorageFlags.Exportable | X509KeyStorageFlags.PersistKeySet);
                }
            }
        }
    }
}
