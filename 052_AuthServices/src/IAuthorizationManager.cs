/*
 * Contract implemented by AuthorizationManager: the shared logged-user context, a completion
 * event, two authorization paths, client token save and check, alt verification and logout by
 * token.
 */
using Communication;
using Communication.SpringApi;
using Communication.SpringApi.Responses;
using Helpers;
using Profiles.Interfaces;
using System;
using System.Threading.Tasks;

namespace AuthServices
{
    public interface IAuthorizationManager
    {
        ILoggedUserContext LoggedUserContext { get; set; }

        event EventHandler AuthorizationCompleted;
        
        Task<ILoggedUserContext> Authorize(string unencryptedAlt, string ssoUserHash, string clientToken, long accountId);
        Task Authorize(IAuthCredentials credentials);
        void SaveClientToken(string clientToken);
        bool ValidateClientToken(string clientToken);
        Task<bool> VerifyAlt(string unencryptedAlt, string userHash);
        Task Logout(string token);
    }
}
