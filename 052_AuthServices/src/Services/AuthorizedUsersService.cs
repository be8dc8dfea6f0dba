/*
 * Keeps an in-memory list of authorized user facades and finds them by profile hash, SSO user hash
 * and account id. Users join the list after the authorization service succeeds, or directly
 * through AddAuthorizedUser. They leave it when alt verification fails or when they log out by
 * token. Logout resolves the token to profile info and cancels the user's restore and download
 * work before calling backend logout. Its local cleanup then runs even when that backend call
 * fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AuthServices.Exceptions;
using AuthServices.Services.Interfaces;
using AuthServices.UserFacadeInterfaces;
using Helpers;
using Helpers.Logging;
using Profiles.DTOs;
using Profiles.Interfaces;

namespace AuthServices.Services
{
    public class AuthorizedUsersService : IAuthorizedUsersService
    {
        /// <summary>
        /// Every method works on this one list, and GetAuthorizedUsers returns it directly, so
        /// callers see later changes and can change it themselves.
        /// </summary>
        private IList<IUserFacade> AuthorizedUsers { get; } = new List<IUserFacade>();
        private readonly ITokenService _tokenService;
        private readonly IAuthorizationService _authorizationService;
        private readonly IIB24Profiles _profiles;

        public AuthorizedUsersService(ITokenService tokenService, IAuthorizationService authorizationService, IIB24Profiles profiles)
        {
            _tokenService = tokenService;
            _authorizationService = authorizationService;
            _profiles = profiles;
        }

        public void AddAuthorizedUser(IUserFacade userFacade)
        {
            // The count is taken before the add, so the warning fires only when two or more
            // facades with this account id are already present; a second login for an account is
            // added without a warning.
            if (AuthorizedUsers.Count(x => x.LoggedUserContext.AccountId == userFacade.LoggedUserContext.AccountId) > 1)
            {
                AppLoggerWrapper.Warn($"User is logged more than once, userId: {userFacade.LoggedUserContext.UserId} hash: {userFacade.LoggedUserContext.AccountHash}");
            }
            AuthorizedUsers.Add(userFacade);
        }

        /// <summary>
        /// Returns null when no user matches; SingleOrDefault throws when more than one user shares
        /// the profile hash.
        /// </summary>
        public IUserFacade GetUserByProfileHash(string profileHash)
        {
            var user = AuthorizedUsers.SingleOrDefault(loggedUser => loggedUser.LoggedUserContext.ProfileHash == profileHash);
            return user;
        }
        
        public async Task AddAuthorizedUserAsync(IUserFacade userFacade, IAuthCredentials user)
        {
            // The duplicate check compares SSO user hash only; the cast requires the credentials
            // to implement IAutoAuthCredentials, or an InvalidCastException is thrown.
            if (AuthorizedUsers.Any(u => u.LoggedUserContext.SSOUserHash == ((IAutoAuthCredentials)user).SSOUserHash))
            {
                AppLoggerWrapper.Warn("User is already authorized");
                return;
            }

            // The facade is added only after Authorize completes, so if authorization throws, the
            // list stays unchanged.
            await _authorizationService.Authorize(user, userFacade);
            AppLoggerWrapper.Info("Adding user to authorized users, login: " + user.Login);

            AuthorizedUsers.Add(userFacade);
        }

        public async Task<IUserFacade> GetAuthorizedUserAsync(string ssoUserHash, long accountId, string unencryptedAlt)
        {
            // Both SSO hash and account id must match, and the first matching facade is taken.
            IUserFacade user = AuthorizedUsers.FirstOrDefault(loggedUser => (loggedUser.LoggedUserContext.SSOUserHash == ssoUserHash) && (loggedUser.LoggedUserContext.AccountId == accountId));

            if (user == null)
            {
                AppLoggerWrapper.Warn($"Did not find user in authenticated users, accountId:{accountId} ssoUserHash: {ssoUserHash}");
                return null;
            }
            // A failed verification removes the user from the list and its stored credentials
            // before throwing, so a later call with the same hash and account returns null
            // instead.
            bool isVerified = await _authorizationService.VerifyAlt(unencryptedAlt, ssoUserHash, user);
            if (isVerified)
                return user;

            AuthorizedUsers.Remove(user);
            _profiles.RemoveCredentialsByUserHash(ssoUserHash);
            throw new AltVerificationFailedException();
        }

        public async Task LogoutAuthorizedUserByToken(string token)
        {
            // The outer catch logs and swallows every exception, so this method does not throw to
            // its caller.
            try
            {
                UserProfileInfo profileInfo = _profiles.GetProfileInfo(token);
                IUserFacade user = AuthorizedUsers.FirstOrDefault(x => x.LoggedUserContext.AccountId == profileInfo.AccountId && x.LoggedUserContext.SSOUserHash == profileInfo.UserHash);
                if (user == null)
                {
                    AppLoggerWrapper.Warn($"User not found during logout:" +
                                          $"{profileInfo?.AccountId} {profileInfo?.UserHash} " +
                                          $"{AuthorizedUsers.Select(x => x.LoggedUserContext.AccountId).JoinAsString("; ")} " +
                                          $"{AuthorizedUsers.Select(x => x.LoggedUserContext.SSOUserHash).JoinAsString("; ")}");
                    return;
                }
                // Pending restore and download tasks are cancelled before backend logout; any of
                // these managers may be absent, which is why the calls are null-conditional.
                user.RestoreDbServiceRunner?.CancelAllRestoreTask();
                user.FilesRestoreManager?.CancelAllRestoreTask();
                user.FilesDownloadManager?.CancelAllDownloadTask();
                try
                {
                    await _authorizationService.Logout(token, user);
                }
                catch (Exception e)
                {
                    AppLoggerWrapper.Error("Error during logout in backend", e);
                }
                finally
                {
                    // This block runs even when backend logout fails, so the token is removed, the
                    // auth token cancelled, events disconnected and the facade dropped from the
                    // list.
                    _tokenService.RemoveTokenFromUser(new UserIdentity(user.LoggedUserContext), token);
                    user.LoggedUserContext?.UserAuthToken?.Cancel();
                    AppLoggerWrapper.Info("Cancel user auth token - logout information: " +
                                          $"{user.LoggedUserContext?.AccountId} " +
                                          $"{user.LoggedUserContext?.SSOUserHash} " +
                                          $"{user.LoggedUserContext?.UserAuthToken?.Token.IsCancellationRequested}");
                    user.DisconnectEvents();
                    AuthorizedUsers.Remove(user);
                }
            }
            catch (Exception e)
            {
                AppLoggerWrapper.Error("Error during logout", e);
            }
        }

        public async Task AuthorizeUser(IAuthCredentials credentials, IUserFacade userFacade)
        {
            // Sid is copied into UserSid first because Authorize passes credentials.UserSid on to
            // be stored on the context and in the saved profile.
            credentials.UserSid = credentials.Sid;
            await _authorizationService.Authorize(credentials, userFacade);

            // Unlike AddAuthorizedUserAsync, there is no duplicate check here, so the same facade
            // or SSO hash can enter the list more than once.
            AuthorizedUsers.Add(userFacade);
        }

        public IList<IUserFacade> GetAuthorizedUsers()
        {
            return AuthorizedUsers;
        }
    }
}
