using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using EVVEREL.Authentication;
using EVVEREL.Graph.Client.Services.Applications;
using Microsoft.Identity.Client;
using SolraBex.Connections.Office365;
using Xunit;

namespace Backend.Tests
{
    // J21: the Office 365 connection's certificate store and application installer (the pages take
    // an IMessageBoxService, whose WPF enum signatures Mono cannot load).
    public class Office365ConnectionTests
    {
        // A self-signed certificate made once with openssl (CN=Backend test app): Mono has no
        // CertificateRequest, so CertificateStore.GenerateSelfSignedCertificate does not run here.
        const string Certificate =
            "MIICEjCCAXugAwIBAgIUICntormtNruAHPl5c7iGTUaLA6QwDQYJKoZIhvcNAQELBQAwGzEZMBcGA1UEAwwQQmFja2VuZCB0" +
            "ZXN0IGFwcDAeFw0yNjEyMTMxMjE3NTRaFw0zNjEyMTAxMjE3NTRaMBsxGTAXBgNVBAMMEEJhY2tlbmQgdGVzdCBhcHAwgZ8w" +
            "DQYJKoZIhvcNAQEBBQADgY0AMIGJAoGBANLuPvuTnawxG0KnapY3LWibB9YgpMICcio2S4qTZkt3J1YbrOumYoqADqZGxP6M" +
            "bkNNur4FHZVxM46clkT1W7SxkGFvEwpIpTuCil4TAs8qYUvhsTcOZky8Q/kVg+MlN2wdOO8LlZZDpGyshQx0e1bKYxzZ2tLX" +
            "Jcpdx49MJT23AgMBAAGjUzBRMB0GA1UdDgQWBBQRlwWmEJ57MPYo/StVMTYmxnvcTDAfBgNVHSMEGDAWgBQRlwWmEJ57MPYo" +
            "/StVMTYmxnvcTDAPBgNVHRMBAf8EBTADAQH/MA0GCSqGSIb3DQEBCwUAA4GBAEvTWBT5ysrEF+f1S0NADiKQW0Uy0hXqkTXh" +
            "cFT02+RakgCe7QPvlugxI2pD11jMDUJ8hO1iTw6evPS/7WS+u7FdPWdAlNsU03MriA/TvSRIieHy/btiAZWmnv5O1JvkJXtC" +
            "5lXffldITbsxF/y/VZaTBMUjE/tnbC6WqTEsIYIR";

        [Fact]
        public async Task StoresTheCertificateAndRefusesUnknownThumbprintsAndUnmappedClouds()
        {
            var store = new CertificateStore(StoreName.My, StoreLocation.CurrentUser, TimeSpan.FromDays(30));
            var certificate = new X509Certificate2(Convert.FromBase64String(Certificate));
            store.Add(certificate);
            Assert.Equal(certificate.Thumbprint, store.Find(certificate.Thumbprint).Thumbprint);

            var missing = Assert.Throws<InvalidOperationException>(() => store.Find("00"));
            Assert.Equal(@"The certificate with thumbprint 00 was not found in the store CurrentUser\My.", missing.Message);

            // Graph requests themselves need WinHttp (.NET Framework's Graph client), absent under Mono.
            var installer = new AzureADAppInstaller(new Dictionary<AzureCloudInstance, string> { { AzureCloudInstance.AzurePublic, "https://graph.microsoft.com/v1.0" } });
            await Assert.ThrowsAsync<NotSupportedException>(() => installer.InstallAsync(new OAuthToken("token", "tenant", "admin@contoso.com"),
                AzureCloudInstance.AzureChina, new ApplicationCreateRequest("Backend test app"), certificate, CancellationToken.None));
        }
    }
}
