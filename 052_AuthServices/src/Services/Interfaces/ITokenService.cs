/*
 * Contract for tracking client tokens per user identity and for guarding authorization. Pending
 * authorizations are marked and released per token. A separate lock is taken with
 * WaitForAuthorizationLockAsync and given back with ReleaseAuthorizationLock.
 */
using System.Threading.Tasks;
using Helpers;
using Profiles.DTOs;

namespace AuthServices.Services.Interfaces
{
    public interface ITokenService
    {
        void AddTokenToUser(UserIdentity user, string token);
        bool TokenIsValidForGivenUser(string clientToken, ILoggedUserContext userContext);
        void SaveClientToken(string clientToken, ILoggedUserContext userContext);
        Task AddPendingAuthorization(string clientToken);
        void ReleasePendingAuthorization(string clientToken);
        void RemoveTokenFromUser(UserIdentity user, string token);
        Task WaitForAuthorizationLockAsync();
        void ReleaseAuthorizationLock();
        bool IsAuthorizationPending(string clientToken);
    }
}
