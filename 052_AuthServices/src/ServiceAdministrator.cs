/*
 * Keeps the list of signed-in user facades and finds them by client token, profile hash or login.
 * Each sign-in path builds a facade from a child of the shared Unity container, resolves its
 * dependencies and runs its authorization manager. The facade joins AuthorizedUsers only if that
 * authorization completes. Authorize and AuthorizeUser share a one-slot semaphore, so those
 * sign-ins run one at a time. Pending client tokens and remembered users still being retried let
 * ValidateClientToken report "pending" instead of "unauthorized". Logout maps the token to a
 * profile and removes the matching facade.
 */
using AuthServices.Exceptions;
using AuthServices.UserFacadeInterfaces;
using AuthServices.Utils;
using CoreStructure.RemoteCommunication.Exceptions.CriticalExceptions;
using System.Collections.Generic;
using System.Threading.Tasks;
using Unity;
using Communication.Exceptions;
using Helpers.Logging;
using Helpers;
using Polly;
using System;
using System.Linq;
using GarraNia.Exeptions;
using NLog;
using Profiles;
using System.Threading;

namespace AuthServices
{
    public class ServiceAdministrator : IServiceAdministrator
    {
        private readonly ILogger _logger;
        private readonly IUnityContainer _container;
        private readonly Func<IUnityContainer, IUserFacade> _userFacadeFactory;
        public IIB24Profiles Profiles { get; }
        public IList<IUserFacade> AuthorizedUsers { get; } = new List<IUserFacade>();

        /// <summary>
        /// Authorize adds a token here while it holds the lock and removes it in its finally block.
        /// ValidateClientToken throws AuthorizationPendingException for any token found in this
        /// list.
        /// </summary>
        public List<string> AuthorizationPendingClientTokens { get; }

        /// <summary>
        /// Remembered credentials are added before their retry loop starts. They are removed when
        /// authorization succeeds or the account has expired, so a credential that keeps failing
        /// stays here through every retry delay.
        /// </summary>
        private readonly List<IAuthCredentials> _authorizeInProgressUsers = new List<IAuthCredentials>();
        /// <summary>
        /// Initial and maximum count of 1 makes this an async mutex around the Authorize and
        /// AuthorizeUser sign-ins.
        /// </summary>
        private readonly SemaphoreSlim _authorizationPendingLock = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Wait before each Polly retry of a remembered user: attempt 1 waits one minute, 2 waits
        /// five minutes, 3 one hour, 4 four hours, 5 twelve hours, and attempt 6 onward one day, so
        /// a user that never succeeds is retried daily.
        /// </summary>
        private readonly Func<int, TimeSpan> _authorizationDelayFunc = (retryAttempt) =>
        {
            switch (retryAttempt)
            {
                case 1:
                    return TimeSpan.FromMinutes(1);
                case 2:
                    return TimeSpan.FromMinutes(5);
                case 3:
                    return TimeSpan.FromHours(1);
                case 4:
                    return TimeSpan.FromHours(4);
                case 5:
                    return TimeSpan.FromHours(12);
                default:
                    return TimeSpan.FromDays(1);
            }
        };

        public ServiceAdministrator(Func<IUnityContainer, IUserFacade> userFacadeGenerator, IUnityContainer container)
        {
            _userFacadeFactory = userFacadeGenerator;
            _container = container;
            _logger = _container.Resolve<ILogger>();
            Profiles = _container.Resolve<IIB24Profiles>();
            AuthorizationPendingClientTokens = new List<string>();
        }

        /// <summary>
        /// Returns true only when a facade with the same SSO hash and account id exists and its alt
        /// verifies, and then saves the client token on it. A failed alt check throws
        /// AltVerificationFailedException instead of returning false.
        /// </summary>
        public async Task<bool> IsAlreadyAuthorized(string unencryptedAlt, long accountId, string ssoUserHash, string clientToken)
        {
            IUserFacade loggedUser = await FindAlreadyLoggedUser(ssoUserHash, unencryptedAlt, accountId);
            if (loggedUser != null)
            {
                loggedUser.AuthorizationManager.SaveClientToken(clientToken);
                return true;
            }

            return false;
        }

        public async Task Authorize(string unencryptedAlt, long accountId, string ssoUserHash, string clientToken)
        {
            try
            {
                await _authorizationPendingLock.WaitAsync();
                // The token stays listed as pending while the manager works, so a concurrent
                // ValidateClientToken call for it gets AuthorizationPendingException rather than
                // UnauthorizedAccessException.
                AuthorizationPendingClientTokens.Add(clientToken);

                // Each facade gets its own child container, which keeps one user's registrations
                // apart from another's.
                var userFacade = _userFacadeFactory(_container.CreateChildContainer());
                userFacade.ResolveDependencies();

                await userFacade.AuthorizationManager.Authorize(unencryptedAlt, ssoUserHash, clientToken, accountId);
                AuthorizedUsers.Add(userFacade);
            }
            catch (Exception e)
            {
                // The failure is logged and not rethrown, so the caller sees a normal completion
                // and learns the outcome only from later lookups.
                Console.WriteLine(e);
                _logger.Warn(e, "{message}", "error during authorization");
            }
            finally
            {
                AuthorizationPendingClientTokens.Remove(clientToken);
                _authorizationPendingLock.Release();
            }
        }

        private async Task<IUserFacade> FindAlreadyLoggedUser(string ssoUserHash, string unencryptedAlt, long accountId)
        {
            // Takes the first facade matching both SSO hash and account id; the alt is checked
            // only after a match is found.
            var user = AuthorizedUsers.FirstOrDefault(loggedUser => loggedUser.LoggedUserContext.SSOUserHash == ssoUserHash && loggedUser.LoggedUserContext.AccountId == accountId);
            if (user == null)
            {
                return null;
            }
            if (!await user.AuthorizationManager.VerifyAlt(unencryptedAlt, ssoUserHash))
            {
                throw new AltVerificationFailedException();
            }
            return user;
        }

        public IUserFacade FindAlreadyLoggedUser(string profileHash)
        {
            // SingleOrDefault returns null when no facade matches and throws
            // InvalidOperationException if two share the profile hash.
            IUserFacade result = AuthorizedUsers.SingleOrDefault(loggedUser => loggedUser.LoggedUserContext.ProfileHash == profileHash);
            return result;
        }

        /// <summary>
        /// Starts one retry-forever task per default user; they run concurrently but are serialized
        /// by the lock inside AuthorizeUser. The returned task finishes only when every user has
        /// either authorized or been found expired.
        /// </summary>
        public async Task AuthorizeRememberedUsers()
        {
            var profiles = _container.Resolve<IIB24Profiles>();

            var defaultUsers = profiles.GetDefaultUsers();
            var authorizationTasks = new List<Task>();
            foreach (var user in defaultUsers)
            {
                // Added before the policy runs so the user counts as pending during the first
                // attempt and every retry delay.
                _authorizeInProgressUsers.Add(user);

                authorizationTasks.Add(Policy
                    .Handle<Exception>()
                    .WaitAndRetryForeverAsync(_authorizationDelayFunc)
                    .ExecuteAsync(() => AuthorizeUser(user)));
            }

            await Task.WhenAll(authorizationTasks);
        }

        private async Task AuthorizeUser(IAuthCredentials user)
        {
            await _authorizationPendingLock.WaitAsync();
            try
            {
                var userFacade = _userFacadeFactory(_container.CreateChildContainer());
                userFacade.ResolveDependencies();

                await userFacade.AuthorizationManager.Authorize(user);
                AuthorizedUsers.Add(userFacade);
                _authorizeInProgressUsers.Remove(user);
            }
            catch (AccountExpiredException)
            {
                // An expired account is dropped from the stored profiles and the exception is not
                // rethrown, so Polly treats the attempt as done and stops retrying.
                _authorizeInProgressUsers.Remove(user);
                _container.Resolve<IIB24Profiles>().RemoveCredentialsByLogin(user.Login, user.Sid, false);
            }
            catch (Exception e)
            {
                IbardLogManager.ApplicationWideLogger.Error(e, "{message} {exception}", "Could not authorize user", e);
                // Rethrowing hands the failure to the WaitAndRetryForever policy, which waits per
                // _authorizationDelayFunc and calls AuthorizeUser again.
                throw;
            }
            finally
            {
                _authorizationPendingLock.Release();
            }
        }

        /// <summary>
        /// Checks in order: pending tokens, then each authorized facade's own token check, then the
        /// stored credentials for the token. It either returns a facade or throws.
        /// </summary>
        public IUserFacade ValidateClientToken(string clientToken)
        {
            if (AuthorizationPendingClientTokens.Any(t => t == clientToken))
            {
                throw new AuthorizationPendingException();
            }
            
            foreach (var user in AuthorizedUsers)
            {
                if (user.AuthorizationManager.ValidateClientToken(clientToken))
                {
                    return user;
                }
            }

            IAuthCredentials foundUserByToken =  _container.Resolve<IIB24Profiles>().FindCredentialsByClientToken(clientToken);

            if (foundUserByToken == null)
            {
                throw new UnauthorizedAccessException();
            }

            // Stored credentials count as pending only if a remembered user still being retried
            // has the same login. Both must also be auto-auth credentials with equal SSO user hash
            // and account hash; a plain-credential match falls through to
            // UnauthorizedAccessException.
            foreach (var userInProgress in _authorizeInProgressUsers)
            {
                if (foundUserByToken.Login != userInProgress.Login)
                {
                    continue;
                }

                if (userInProgress is IAutoAuthCredentials ssoUser && foundUserByToken is IAutoAuthCredentials siteUser)
                {
                    if (ssoUser.SSOUserHash == siteUser.SSOUserHash && ssoUser.AccountHash == siteUser.AccountHash)
                    {
                        throw new AuthorizationPendingException();
                    }
                }
            }

            throw new UnauthorizedAccessException();
        }

        public async Task<IUserFacade> LogIn(string userName, string password, bool verifyRemoteApiAccess)
        {
            var devId = _container.Resolve<ISystemInformation>().GetInfo().DeviceId;
            var credentials = new PlainAuthCredentials(userName, devId, password.ToCharArray());

            // With verifyRemoteApiAccess false the profile's remote API flag is not consulted; the
            // device id from system information is only used to build the credentials.
            if (verifyRemoteApiAccess && !this.Profiles.VerifyRemoteApiAccess(userName))
            {
                throw new RemoteApiAccessForbiddenException();
            }

            return await LogIn(credentials);
        }

        public async Task<IUserFacade> LogInAndAllowRemoteAccess(string userName, string password)
        {
            var devId = _container.Resolve<ISystemInformation>().GetInfo().DeviceId;
            var credentials = new PlainAuthCredentials(userName, devId, password.ToCharArray());
            IUserFacade loggedUser = await LogIn(credentials);
            
            // Runs only after LogIn succeeds, so a failed sign-in throws before remote access is
            // enabled for the group.
            this.Profiles.SetRemoteApiAccessForGroup(loggedUser.LoggedUserContext.GroupHash, true);

            return loggedUser;
        }

        /// <summary>
        /// An existing facade whose Email equals the login is returned without calling Authorize.
        /// Unlike Authorize, this path does not take _authorizationPendingLock.
        /// </summary>
        public async Task<IUserFacade> LogIn(IAuthCredentials credentials)
        {
            foreach (var authorizedUser in AuthorizedUsers)
            {
                if (authorizedUser.LoggedUserContext.Email == credentials.Login)
                {
                    return authorizedUser;
                }
            }

            var userFacade = _userFacadeFactory(_container.CreateChildContainer());
            userFacade.ResolveDependencies();

            await userFacade.AuthorizationManager.Authorize(credentials);
            AuthorizedUsers.Add(userFacade);

            return userFacade;
        }

        /// <summary>
        /// Any exception is logged and swallowed, so the caller cannot tell whether a facade was
        /// removed.
        /// </summary>
        public async Task Logout(string token)
        {
            try
            {
                var profileInfo = _container.Resolve<IIB24Profiles>().GetProfileInfo(token);
                // SingleOrDefault throws if two facades match; that lands in the catch and leaves
                // both in the list.
                var authUser = AuthorizedUsers.SingleOrDefault(x => x.LoggedUserContext.AccountId == profileInfo.AccountId && x.LoggedUserContext.SSOUserHash == profileInfo.UserHash);
                if (authUser != null)
                {
                    await authUser.AuthorizationManager.Logout(token);
                    AuthorizedUsers.Remove(authUser);
                }
            }
            catch (Exception e)
            {
                _logger.Error(e);
            }
        }
    }
}
