using System.Threading;
using System.Threading.Tasks;

namespace EVVEREL.Authentication
{
    /// <summary>
    /// Acquires an OAuth token (for example by an interactive sign-in); the admin program supplies
    /// the implementation.
    /// </summary>
    public interface ITokensProvider
    {
        Task<OAuthToken> AcquireTokenAsync(CancellationToken cancellationToken);
    }
}
