namespace EVVEREL.Authentication
{
    /// <summary>
    /// An access token with the tenant and account it was issued for.
    /// </summary>
    public class OAuthToken
    {
        public OAuthToken(string strAccessToken, string strTenantId, string strAccountName)
        {
            AccessToken = strAccessToken;
            TenantId = strTenantId;
            AccountName = strAccountName;
        }

        public string AccessToken { get; private set; }

        public string TenantId { get; private set; }

        public string AccountName { get; private set; }
    }
}
