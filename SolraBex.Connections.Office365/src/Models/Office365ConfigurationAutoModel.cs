/*
 * Data holder for the automatic configuration, which carries an ApplicationDesc and the OAuth
 * token instead of the client id and secret held by the manual model.
 */
using EVVEREL.Authentication;
using EVVEREL.Graph.Client.Services.Applications;

namespace SolraBex.Connections.Office365.Models
{
    public class Office365ConfigurationAutoModel
    {
        public Office365ConfigurationAutoModel(string userEmailAddress, string tenantId, ApplicationDesc applicationDesc, string certificateThumbPrint, OAuthToken oAuthToken)
        {
            this.UserEmailAddress = userEmailAddress;
            this.TenantId = tenantId;
            this.ApplicationDesc = applicationDesc;
            this.CertificateThumbPrint = certificateThumbPrint;
            this.OAuthToken = oAuthToken;
        }

        public string UserEmailAddress { get; set; }

        public string TenantId { get; set; }

        /// <summary>
        /// When the connection is not manual, Office365ConnectionModel reads ApplicationId from
        /// this object, so it must not be null then.
        /// </summary>
        public ApplicationDesc ApplicationDesc { get; set; }

        public string CertificateThumbPrint { get; set; }

        public OAuthToken OAuthToken { get; set; }
    }
}
