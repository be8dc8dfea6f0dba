/*
 * Signs a user in through the session maintainer, fills the shared LoggedUserContext with account
 * data from the Spring API, stores the credentials and profile directories, and keeps track of
 * client tokens. The simple Authorize overload builds auto-auth credentials from the device id and
 * the encrypted alt. It runs the credential-based Authorize and then saves the client token. That
 * overload fills in a missing login, calls AddOrUpdateProfile and only then raises
 * AuthorizationCompleted. Token methods read GroupHash from LoggedUserContext, so they depend on a
 * completed authorization.
 */
using Communication;
using Communication.Exceptions;
using Communication.SpringApi;
using Communication.SpringApi.Responses;
using Helpers;
using Profiles;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace AuthServices
{
    public class AuthorizationManager : IAuthorizationManager
    {
        private readonly IUserSessionMaintainer _sessionMaintainer;
        private readonly SpringApiClient _springApi;
        private readonly IIB24Profiles _profiles;
        private readonly ProfilesMappingManager _profilesMappingManager;
        private readonly ISystemInformation _systemInformationProvider;
        /// <summary>
        /// Replaced on every successful authorization by the context returned from the session
        /// maintainer.
        /// </summary>
        public ILoggedUserContext LoggedUserContext { get; set; }
        /// <summary>
        /// In-memory token cache checked before the profile store; being a List, it can hold the
        /// same token more than once.
        /// </summary>
        public List<string> ClientTokens { get; } = new List<string>();

        public event EventHandler AuthorizationCompleted;

        public AuthorizationManager(
            IUserSessionMaintainer sessionMaintainer, 
            SpringApiClient springApiClient, 
            IIB24Profiles profiles,
            ProfilesMappingManager profilesMappingManager,
            ISystemInformation systemInformationProvider)
        {
            _sessionMaintainer = sessionMaintainer;
            _springApi = springApiClient;
            _profiles = profiles;
            _profilesMappingManager = profilesMappingManager;
            _systemInformationProvider = systemInformationProvider;
        }

        /// <summary>
        /// SaveClientToken must come after the awaited Authorize because it reads GroupHash and
        /// SSOUserHash from the LoggedUserContext that Authorize assigns.
        /// </summary>
        public async Task<ILoggedUserContext> Authorize(string unencryptedAlt, string ssoUserHash, string clientToken, long accountId)
        {
            GetSystemInformation.SystemInformation systemInformation = _systemInformationProvider.GetInfo();
            var encryptedAlt = _sessionMaintainer.EncryptAlt(unencryptedAlt);
            var credentials = new AutoAuthCredentials(systemInformation.DeviceId, ssoUserHash, encryptedAlt, null, null, accountId);

            await Authorize(credentials);
            SaveClientToken(clientToken);
            return LoggedUserContext;
        }
        
        public async Task Authorize(IAuthCredentials credentials)
        {
            LoginResult result = await _sessionMaintainer.Authorize(credentials);

            // An empty login is filled from About before the profile is stored, so the saved
            // credentials always carry a login when About returns one.
            if (string.IsNullOrEmpty(result.Credentials.Login))
            {
                AboutResponse aboutResponse = await _sessionMaintainer.About();
                result.Credentials.Login = aboutResponse.About.Login;
            }

            await AddOrUpdateProfile(result);
            // Raised with null event args only after the profile and its directories exist, so
            // handlers see a fully populated LoggedUserContext.
            AuthorizationCompleted?.Invoke(this, null);
        }

        /// <summary>
        /// Persists the token under the current group and SSO user, then caches it; calling it
        /// twice with the same token adds two cache entries.
        /// </summary>
        public void SaveClientToken(string clientToken)
        {
            _profiles.SaveClientToken(clientToken, LoggedUserContext.GroupHash, LoggedUserContext.SSOUserHash);
            ClientTokens.Add(clientToken);
        }
        
        /// <summary>
        /// Answers from the cache when possible; otherwise it asks the profile store scoped by the
        /// current GroupHash. A token found there is cached so later checks skip the store; this
        /// branch needs LoggedUserContext to be set.
        /// </summary>
        public bool ValidateClientToken(string clientToken)
        {
            if (ClientTokens.Any(t => t == clientToken))
            {
                return true;
            }
            else
            {
                bool clientTokenExists = _profiles.FindClientToken(clientToken, LoggedUserContext.GroupHash);
                
                if (clientTokenExists)
                {
                    ClientTokens.Add(clientToken);
                }

                return clientTokenExists;
            }
        }

        private async Task AddOrUpdateProfile(LoginResult result)
        {
            // The result's context becomes the shared context first; the lines below enrich that
            // object in place.
            LoggedUserContext = result.LoggedUserContext;
            
            UserAccount userAccount = await _springApi.GetUserAccount();
            LoggedUserContext.UserId = userAccount.UserId;
            LoggedUserContext.GroupHash = userAccount.AccountHash;
            // ProfileHash is the MD5 text of the user id alone. AccountHash hashes GroupHash
            // concatenated with the id, e.g. GroupHash "ab" and UserId 7 hash "ab7".
            LoggedUserContext.ProfileHash = (new MD5HashToTextConverter()).ComputeMessageHash(userAccount.UserId.ToString());
            LoggedUserContext.AccountHash = (new MD5HashToTextConverter().ComputeMessageHash(LoggedUserContext.GroupHash + userAccount.UserId));
            // When system information has no user id, the fixed literal is stored as UserSid
            // instead.
            LoggedUserContext.UserSid = _systemInformationProvider.GetInfo().UserId ?? "123456789-0000-123456789";

            // Copies GroupHash into the credentials before they are persisted so the stored record
            // carries the account hash.
            result.Credentials.AccountHash = LoggedUserContext.GroupHash;

            _profiles.AddOrUpdateCredentials(result.Credentials, LoggedUserContext.ProfileHash, LoggedUserContext.UserId, LoggedUserContext.SSOUserHash, LoggedUserContext.AccountId, LoggedUserContext.UserSid);

            // Depends on both hashes computed above, so it must stay after them.
            string profileDir = _profilesMappingManager.GetProfileDirName(LoggedUserContext.ProfileHash, LoggedUserContext.AccountHash);
            LoggedUserContext.CreateProfileDirectories(profileDir);
        }

        public async Task<bool> VerifyAlt(string unencryptedAlt, string userHash)
        {
            return await _sessionMaintainer.VerifyAlt(unencryptedAlt, userHash);
        }

        /// <summary>
        /// Ends the remote session before removing the local profile. List.Remove drops only the
        /// first cached copy of the token.
        /// </summary>
        public async Task Logout(string token)
        {
            await _sessionMaintainer.Logout();
            _profiles.RemoveUserProfile(token);
            ClientTokens.Remove(token);
        }
    }
}
