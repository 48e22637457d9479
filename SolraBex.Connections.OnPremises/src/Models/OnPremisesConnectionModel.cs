/*
 * Holds the on-premises connection settings that two wizard pages fill in: the connection page
 * writes the autodiscover flag, server name and web services URL, and the credentials page writes
 * the principal name and password.
 */
namespace SolraBex.Connections.OnPremises.Models
{
    public class OnPremisesConnectionModel
    {
        public bool UseAutodiscover { get; set; }

        public string ExchangeServerName { get; set; }

        public string ExchangeWebServicesUrl { get; set; }

        public string UserPrincipalName { get; set; }

        public string UserPassword { get; set; }

        public OnPremisesConnectionModel(
            bool bUseAutodiscover,
            string strExchangeServerName,
            string strExchangeWebServicesUrl,
            string strUserPrincipalName,
            string strUserPassword)
        {
            UseAutodiscover = bUseAutodiscover;
            ExchangeServerName = strExchangeServerName;
            ExchangeWebServicesUrl = strExchangeWebServicesUrl;
            UserPrincipalName = strUserPrincipalName;
            UserPassword = strUserPassword;
        }
    }
}
