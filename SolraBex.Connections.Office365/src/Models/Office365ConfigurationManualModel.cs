/*
 * Data holder for the manual configuration, where the client id, certificate thumbprint and
 * optional client secret are given directly rather than produced by an install.
 */
namespace SolraBex.Connections.Office365.Models
{
    public class Office365ConfigurationManualModel
    {
        public Office365ConfigurationManualModel(string userEmailAddress, string tenantId, string clientId, string certificateThumbPrint, bool withClientSecret, string clientSecret)
        {
            this.UserEmailAddress = userEmailAddress;
            this.TenantId = tenantId;
            this.ClientId = clientId;
            this.CertificateThumbprint = certificateThumbPrint;
            this.WithClientSecret = withClientSecret;
            this.ClientSecret = clientSecret;
        }

        public string UserEmailAddress { get; set; }

        public string TenantId { get; set; }

        /// <summary>
        /// Office365ConnectionModel.SelectedApplicationId returns this value whenever
        /// IsManualConfiguration is true.
        /// </summary>
        public string ClientId { get; set; }

        public string CertificateThumbprint { get; set; }

        public bool WithClientSecret { get; set; }

        public string ClientSecret { get; set; }
    }
}
