/*
 * Logs a user in through the facade's session maintainer, then saves the resulting profile
 * locally. The string-based Authorize encrypts the alt, builds auto-auth credentials and passes
 * them to the credential-based Authorize. That method calls the backend and falls back to the
 * About request when the returned login is empty. It then computes the profile and account hashes,
 * saves the credentials and creates the profile directories. Only after that does the facade
 * register its post-authorization dependencies, and login history is sent last. Logout removes the
 * local profile for the token whether or not the backend logout succeeds.
 */
using System;
using System.Threading.Tasks;
using AuthServices.Services.Interfaces;
using AuthServices.UserFacadeInterfaces;
using Communication;
using Communication.SpringApi.Responses;
using Helpers;
using Helpers.Logging;
using Profiles.DTOs;
using Profiles.Interfaces;

namespace AuthServices.Services
{
    public sealed class AuthorizationService : IAuthorizationService
    {
        private readonly IIB24Profiles _profiles;
        private readonly IProfilesMappingManager _profilesMappingManager;

        public AuthorizationService(IIB24Profiles profiles, IProfilesMappingManager profilesMappingManager)
        {
            _profiles = profiles;
            _profilesMappingManager = profilesMappingManager;
        }

        public async Task<ILoggedUserContext> Authorize(string unencryptedAlt,
                                                        string ssoUserHash,
                                                        string clientToken,
                                                        long accountId,
                                                        IUserFacade userFacade,
                                                        string userSid,
                                                        string deviceId)
        {
            // The facade's own session maintainer encrypts the alt before it goes into the
            // credentials; two constructor positions are passed as null.
            string alt = userFacade.SessionMaintaineer.EncryptAlt(unencryptedAlt);
            var credentials =
                new AutoAuthCredentials(
                    deviceId,
                    ssoUserHash,
                    alt,
                    null,
                    null,
                    accountId,
                    userSid);
			
            return await Authorize(credentials, userFacade);
        }

        public async Task<ILoggedUserContext> Authorize(IAuthCredentials credentials, IUserFacade userFacade)
        {
            AppLoggerWrapper.Info("Authorizing user in backend started");

            if (credentials == null)
                throw new ArgumentNullException(nameof(credentials));

            if (userFacade == null)
                throw new ArgumentNullException(nameof(userFacade));

            LoginResult loginResult = await userFacade.SessionMaintaineer.Authorize(credentials);
            // When the login result has no login name, the About request supplies it, so
            // Credentials.Login is filled in before the profile is saved.
            if (string.IsNullOrEmpty(loginResult.Credentials.Login))
            {
                AboutResponse aboutResponse = await userFacade.SessionMaintaineer.About();
                loginResult.Credentials.Login = aboutResponse.About.Login;
                AppLoggerWrapper.Info("About login response: " + aboutResponse.About?.Login);
            }

            // This runs before dependency registration, so the context handed to the facade
            // already carries ProfileHash, AccountHash and UserSid.
            ILoggedUserContext loggedUserContext = AddOrUpdateProfile(loginResult, credentials.UserSid);

            userFacade.RegisterDependenciesAfterAuthorization(loggedUserContext);

            // Sending login history is best effort: an exception is only logged as a warning, and
            // the authorized context is still returned.
            try
            {
                await userFacade.SessionMaintaineer.LoginHistory();
            }
            catch (Exception e)
            {
                AppLoggerWrapper.Warn("Error sending login history to backend", e);
            }

            return loggedUserContext;
        }

        private ILoggedUserContext AddOrUpdateProfile(LoginResult result, string userSid)
        {
            AppLoggerWrapper.Info("Profile add or update");

            // The context inside the login result is changed in place and returned, so the result
            // and the caller hold the same object.
            ILoggedUserContext loggedUserContext = result.LoggedUserContext;

            //Profile hash: UserId computed with MD5 converter
            loggedUserContext.ProfileHash =
                new MD5HashToTextConverter().ComputeMessageHash(loggedUserContext.UserId.ToString());

            //Account hash: group hash and user id, computed with MD5 converter
            loggedUserContext.AccountHash =
                new MD5HashToTextConverter().ComputeMessageHash(loggedUserContext.GroupHash + loggedUserContext.UserId);

            loggedUserContext.UserSid = userSid;
            // The stored credentials keep the raw group hash as AccountHash, while the context's
            // AccountHash is the MD5 of group hash plus user id; for example, group hash "g" and
            // user id 42 hash the text "g42".
            result.Credentials.AccountHash = loggedUserContext.GroupHash;

            // save changes in Profiles
            _profiles.AddOrUpdateCredentials(result.Credentials,
                loggedUserContext.ProfileHash,
                loggedUserContext.UserId,
                loggedUserContext.SSOUserHash,
                loggedUserContext.AccountId,
                loggedUserContext.UserSid,
                null
            );

            //Create User In directories
            string path = _profilesMappingManager.GetProfileDirName(loggedUserContext.ProfileHash, loggedUserContext.AccountHash);
            // The directory name is derived from both hashes, so it can only be computed after
            // they are set above.
            loggedUserContext.CreateProfileDirectories(path);

            return loggedUserContext;
        }

        public async Task<bool> VerifyAlt(string unencryptedAlt, string userHash, IUserFacade userFacade)
        {
            // Null or empty input is rejected with ArgumentException before any backend call is
            // made.
            if (String.IsNullOrEmpty(unencryptedAlt) || String.IsNullOrEmpty(userHash))
            {
                throw new ArgumentException("Alt or UserHash cannot be empty");
            }

            return await userFacade.SessionMaintaineer.VerifyAlt(unencryptedAlt, userHash);
        }

        public async Task Logout(string token, IUserFacade userFacade)
        {
            AppLoggerWrapper.Info("User logout");

            // The finally block removes the profile for the token even when the backend logout
            // throws; that exception still reaches the caller after the removal.
            try
            {
                await userFacade.SessionMaintaineer.Logout();
            }
            finally
            {
                _profiles.RemoveUserProfile(token);
            }
        }
    }
}
