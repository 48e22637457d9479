/*
 * Puts an Authorization header with a bearer token on each Graph request that Kiota passes in. The
 * token comes from the tokens provider given at construction.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EVVEREL.Authentication;
using Microsoft.Kiota.Abstractions;

namespace EVVEREL.Graph.Client
{
    /// <summary>
    /// Puts a bearer token from the tokens provider on every Graph request.
    /// </summary>
    public class AuthenticationProvider : Microsoft.Kiota.Abstractions.Authentication.IAuthenticationProvider
    {
        private readonly ITokensProvider m_tokensProvider;

        public AuthenticationProvider(ITokensProvider tokensProvider)
        {
            m_tokensProvider = tokensProvider;
        }

        public async Task AuthenticateRequestAsync(RequestInformation request, Dictionary<string, object> additionalAuthenticationContext = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // A token is acquired on every call, since nothing is cached here. The request's
            // cancellation token is passed on to the provider.
            OAuthToken token = await m_tokensProvider.AcquireTokenAsync(cancellationToken);
            // The header value is "Bearer " followed by the access token.
            request.Headers.Add("Authorization", "Bearer " + token.AccessToken);
        }
    }
}
