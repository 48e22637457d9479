/*
 * Reads and writes certificates in the one Windows X509 store chosen at construction. It also
 * creates self-signed certificates that are valid from now until now plus the configured period.
 * Each method opens the store only for the length of its call and closes it in a finally block.
 * GenerateSelfSignedCertificate adds the new certificate to the store before returning it.
 */
using System;
using System.Security.Cryptography.X509Certificates;

namespace SolraBex.Connections.Office365
{
    public class CertificateStore : ICertificateStore
    {
        public CertificateStore(StoreName storeName, StoreLocation storeLocation, TimeSpan certValidPeriod)
        {
            m_storeName = storeName;
            m_storeLocation = storeLocation;
            m_certValidityPeriod = certValidPeriod;
        }

        public void Add(X509Certificate2 certificate)
        {
            X509Store store = new X509Store(m_storeName, m_storeLocation);

            try
            {
                // The store must be opened read-write before Add; the finally block closes it even
                // when Add throws.
                store.Open(OpenFlags.ReadWrite);
                store.Add(certificate);
            }
            finally
            {
                store.Close();
            }
        }

        public X509Certificate2 Find(string strCertificateThumbprint)
        {
            X509Store store = new X509Store(m_storeName, m_storeLocation);

            try
            {
                store.Open(OpenFlags.ReadOnly);

                // validOnly is false, so expired or untrusted certificates with a matching
                // thumbprint are still returned.
                X509Certificate2Collection certs = store.Certificates.Find(
                    X509FindType.FindByThumbprint,
                    strCertificateThumbprint,
                    false);

                // A missing certificate throws instead of returning null, and the message names
                // the thumbprint and the store, such as CurrentUser\My.
                if (certs.Count == 0)
                {
                    throw new InvalidOperationException(
                        string.Format(
                            Properties.Resources.IDS_ERROR_CERTIFICATE_NOTFOUND,
                            strCertificateThumbprint,
                            $@"{m_storeLocation}\{m_storeName}"));
                }

                // When more than one certificate matches, the first one found is returned.
                return certs[0];
            }
            finally
            {
                store.Close();
            }
        }

        public X509Certificate2 GenerateSelfSignedCertificate(string strCertificateCN)
        {
            // Validity is based on local time; with a 365-day period, a certificate made now
            // expires one year from now.
            var certificate = EVVEREL.Graph.Client.Services.Applications.X509CertificateGenerator.GenerateSelfSignedCertificate(
                "CN = " + strCertificateCN,
                DateTime.Now,
                DateTime.Now + m_certValidityPeriod);

            // The certificate is stored before it is returned, so a later Find by its thumbprint
            // succeeds.
            Add(certificate);

            return certificate;
        }

        private readonly StoreName m_storeName;
        private readonly StoreLocation m_storeLocation;
        private readonly TimeSpan m_certValidityPeriod;
    }
}
