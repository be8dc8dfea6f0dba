/*
 * Coordinates user sign-in in three ways: token-driven authorization that runs in the background
 * while callers poll for its end, remembered users signed in at startup under a retrying policy,
 * and direct logins that reuse an authorized facade with the same SSO hash. Each of these paths
 * first takes the token service's single authorization lock. The background path holds the lock
 * from AddPendingAuthorization until ReleasePendingAuthorization in its finally block. Signed-in
 * facades are kept by the authorized users service, and the token service maps client tokens to
 * users; GetUserFacadeForGivenToken searches both.
 */
namespace AuthServices.Services
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Threading.Tasks;

  using AuthServices.Services.Helpers;
  using AuthServices.Services.Interfaces;
  using AuthServices.UserFacadeInterfaces;
  using CoreStructure.RemoteCommunication.Exceptions.CriticalExceptions;

  using global::Helpers;
  using global::Helpers.Logging;

  using GetSystemInformation;

  using NLog;

  using Polly;
  using Polly.Contrib.WaitAndRetry;

  using Profiles.DTOs;
  using Profiles.Interfaces;

  using Unity;

  public class ServiceAdministrator : IServiceAdministrator
  {
    private readonly Func<IUnityContainer, IUserFacade> _userFacadeFactory;

    private readonly ILogger _logger;

    private readonly IUnityContainer _container;

    /// <summary>
    /// Remembered users whose sign-in has not yet succeeded; GetUserFacadeForGivenToken reads it to
    /// tell a pending sign-in from an unknown token.
    /// </summary>
    private readonly List<IAuthCredentials> _authorizeInProgressUsers = new List<IAuthCredentials>();

    private readonly IAuthorizationService _authorizationService;

    private readonly ITokenService _tokenService;

    private readonly IAuthorizedUsersService _authorizedUsersService;

    private readonly ISystemInformation _systemInformation;

    /// <summary>
    /// Retries forever on any exception: attempt n waits 5^(n-1) minutes, so attempts 1 to 5 wait
    /// 1, 5, 25, 125 and 625 minutes, and attempt 6 and every later one wait one day.
    /// </summary>
    private readonly AsyncPolicy _authorizeRememberedUsersPolicy = Policy.Handle<Exception>().WaitAndRetryForeverAsync(
      retryAttempt => retryAttempt >= 6 ? TimeSpan.FromDays(1) : TimeSpan.FromMinutes(Math.Pow(5, retryAttempt - 1)));

    public ServiceAdministrator(
      Func<IUnityContainer, IUserFacade> userFacadeGenerator,
      IUnityContainer container,
      IAuthorizationService authorizationService,
      ITokenService tokenService,
      IAuthorizedUsersService authorizedUsersService)
    {
      _userFacadeFactory = userFacadeGenerator;
      _container = container;
      _authorizationService = authorizationService;
      _tokenService = tokenService;
      _authorizedUsersService = authorizedUsersService;
      // Logger, system information and profiles are resolved from the container, not passed as
      // constructor parameters.
      _logger = _container.Resolve<ILogger>();
      _systemInformation = _container.Resolve<ISystemInformation>();
      Profiles = _container.Resolve<IIB24Profiles>();
    }

    public IIB24Profiles Profiles { get; }

    public async Task StartAuthorization(string unencryptedAlt, long accountId, string ssoUserHash, string clientToken, string systemUserId)
    {
      // A user already signed in for this SSO hash, account and alt only gets the client token
      // attached, and no sign-in is started.
      var authorized = await IsAlreadyAuthorized(unencryptedAlt, accountId, ssoUserHash, clientToken);
      if (!authorized)
      {
        // Waits for the authorization lock and marks the token pending; the lock stays held until
        // Authorize releases the pending token, so pollers in GetUserFacadeForGivenToken wait
        // until then.
        await _tokenService.AddPendingAuthorization(clientToken);
        // Runs in the background and is not awaited, so this method returns as soon as the token
        // is pending; Authorize catches and logs its own failures.
        Task.Run(async () => await Authorize(unencryptedAlt, accountId, ssoUserHash, clientToken, systemUserId));
      }
    }

    private async Task<bool> IsAlreadyAuthorized(string unencryptedAlt, long accountId, string ssoUserHash, string clientToken)
    {
      var loggedUser = await _authorizedUsersService.GetAuthorizedUserAsync(ssoUserHash, accountId, unencryptedAlt);
      if (loggedUser == null) return false;
      // Links the new client token to the existing user's context so later token lookups find that
      // user.
      _tokenService.SaveClientToken(clientToken, loggedUser.LoggedUserContext);
      AppLoggerWrapper.Info("Successfully authorize user");
      return true;
    }

    private async Task Authorize(string unencryptedAlt, long accountId, string ssoUserHash, string clientToken, string userSid)
    {
      try
      {
        AppLoggerWrapper.Info($"Start authorizing user via /authorize call as user had not been authorized yet - {accountId} {ssoUserHash}");
        // Each facade is built on a fresh child container of the shared one.
        IUserFacade userFacade = _userFacadeFactory(_container.CreateChildContainer());
        userFacade.PrepareObjectsNeededForAuthentication();
        var info = _systemInformation.GetInfo();
        var loggedUserContext = await _authorizationService.Authorize(unencryptedAlt, ssoUserHash, clientToken, accountId, userFacade, userSid, info.DeviceId);
        // The token is saved and the facade added before the finally block clears the pending
        // mark, so a poller that sees the mark gone can already find the facade for this token.
        _tokenService.SaveClientToken(clientToken, loggedUserContext);
        Profiles.ResetRemainingAttempts(loggedUserContext.UserId);
        _authorizedUsersService.AddAuthorizedUser(userFacade);
        AppLoggerWrapper.Info("Successfully authorized new user: " + ssoUserHash);
      }
      catch (Exception ex)
      {
        // Failures are only logged; the finally block still clears the pending token, after which
        // lookups for it find no facade from this attempt.
        _logger.Warn(ex, "{message}", "Error during authorization");
      }
      finally
      {
        // Removes the pending mark and releases the lock taken in AddPendingAuthorization; if this
        // did not run, every later sign-in would wait on the lock.
        _tokenService.ReleasePendingAuthorization(clientToken);
        AppLoggerWrapper.Info($"Finished authorizing user via /authorize call - {accountId} {ssoUserHash}");
      }
    }

    public IUserFacade FindAlreadyLoggedUser(string profileHash)
    {
      return _authorizedUsersService.GetUserByProfileHash(profileHash);
    }

    /// <summary>
    /// Users are signed in side by side, each under its own retry policy, so a user who keeps
    /// failing does not hold up the later users; the attempts take the shared authorization lock.
    /// </summary>
    public async Task AuthorizeRememberedUsers()
    {
      var rememberedUsersCredentials = Profiles.GetDefaultUsers();
      var authorizationTasks = new List<Task>();
      foreach (var user in rememberedUsersCredentials)
      {
        user.UserSid = user.Sid;
        // Listed before its task starts, so a token lookup made during the first attempt already
        // reports this user as pending.
        _authorizeInProgressUsers.Add(user);
        // From C# 5 on, foreach gives each iteration its own variable, so each lambda captures and
        // signs in its own user.
        authorizationTasks.Add(_authorizeRememberedUsersPolicy.ExecuteAsync(() => AuthorizeRememberedUser(user)));
      }

      // Because the policy retries forever, this completes only once every remembered user has
      // signed in; an empty profile list completes at once.
      await Task.WhenAll(authorizationTasks);
    }

    /// <summary>
    /// Any sign-in failure is rethrown with the user still on the in-progress list, so the
    /// retry policy sees it and the user stays pending until an attempt succeeds.
    /// </summary>
    private async Task AuthorizeRememberedUser(IAuthCredentials user)
    {
      // Every exception below is caught, so the lock is always released before the end.
      await _tokenService.WaitForAuthorizationLockAsync();
      // userFacade stays null unless Authorize returned; userFacadeException holds the sign-in
      // failure so it can be rethrown after the lock is released.
      IUserFacade userFacade = null;
      Exception userFacadeException = null;
      try
      {
        // The facade is kept only once its sign-in has gone through.
        var newUserFacade = _userFacadeFactory(_container.CreateChildContainer());
        newUserFacade.PrepareObjectsNeededForAuthentication();
        await _authorizationService.Authorize(user, newUserFacade);
        userFacade = newUserFacade;
      }
      catch (Exception ex)
      {
        userFacadeException = ex;
      }
      // Errors while saving or registering the facade are logged but not kept, so the user still
      // counts as signed in and leaves the in-progress list.
      if (userFacade != null)
      {
        try
        {
          Profiles.DbLockedResistantSaveAction();
          _authorizedUsersService.AddAuthorizedUser(userFacade);
        }
        catch (Exception ex)
        {
          _logger.Warn(ex);
        }
      }

      // Released before rethrowing, so the retry wait of minutes up to a day does not block other
      // sign-ins.
      _tokenService.ReleaseAuthorizationLock();
      if (userFacadeException == null) _authorizeInProgressUsers.Remove(user);
      // Rethrowing passes the failure to the retry policy, which schedules the next attempt.
      if (userFacadeException != null) throw userFacadeException;
    }

    public IUserFacade GetUserFacadeForGivenToken(string clientToken)
    {
      const int maxRetry = 8;
      var powerBaseTimeout = TimeSpan.FromSeconds(1);

      // With Polly.Contrib's default factor of 2, the waits are 1, 2, 4, 8, 16, 32, 64 and 128
      // seconds, eight retries and about 255 seconds in total.
      var waitTimes = Backoff.ExponentialBackoff(powerBaseTimeout, maxRetry);

      // Only AuthorizationPendingException is retried; if the token is still pending after the
      // eighth retry, the ninth throw reaches the caller.
      Policy.Handle<Exceptions.AuthorizationPendingException>().WaitAndRetry(waitTimes, (ex, ts, rn, c) =>
      {
        IbardLogManager.ApplicationWideLogger.Info("{message} {retryNumber} {delay}", "Waiting for authorization finish", rn, ts);
      }).Execute(() =>
      {
        // A token that is not pending ends the wait at once, and that includes a token whose
        // sign-in never started.
        if (!_tokenService.IsAuthorizationPending(clientToken)) return;
        LogHelper.LogMessage("Pending authorization for token", clientToken);
        throw new Exceptions.AuthorizationPendingException();
      });

      // Takes the first authorized facade whose user owns the token, checking the in-memory cache
      // and then the database for each user.
      var userFacade = _authorizedUsersService.GetAuthorizedUsers().FirstOrDefault(user => _tokenService.TokenIsValidForGivenUser(clientToken, user.LoggedUserContext));

      if (userFacade == null)
      {
        AppLoggerWrapper.Info("Getting facade: did not found facade");
        // Stored credentials for this token are used to check whether their user is among the
        // remembered users still being signed in.
        var autoAuthCredentials = Profiles.FindCredentialsByClientToken(clientToken);
        // Reports a pending sign-in when a remembered user with the same login, SSO hash and
        // account hash is still being signed in.
        if (autoAuthCredentials != null &&
          _authorizeInProgressUsers.Where(authorizeInProgressUser => autoAuthCredentials.Login == authorizeInProgressUser.Login)
            .Select(authorizeInProgressUser => authorizeInProgressUser as IAutoAuthCredentials)
            .Select(user => new {user, selectedUser = autoAuthCredentials as IAutoAuthCredentials})
            .Where(m => m.user != null && m.selectedUser != null)
            .Where(m => m.user.SSOUserHash == m.selectedUser.SSOUserHash && m.user.AccountHash == m.selectedUser.AccountHash)
            .Select(m => m.user)
            .Any())
        {
          throw new Exceptions.AuthorizationPendingException();
        }
        LogHelper.LogMessage("Did not found user credentials", clientToken);
        // With no facade and no sign-in in progress, the token is treated as unauthorized.
        throw new UnauthorizedAccessException();
      }

      return userFacade;
    }

    public async Task<IUserFacade> LogIn(string userName, string password, bool verifyRemoteApiAccess)
    {
      _logger.Info("{message}", "Logging in through erp api");
      var machineSid = _systemInformation.GetInfo().DeviceId;

      var credentials = new PlainAuthCredentials(userName, machineSid, password.ToCharArray(), null, 0);
      // Remote access is checked before the lock is taken, so a user without it is refused with
      // RemoteApiAccessForbiddenException and no sign-in is made.
      if (verifyRemoteApiAccess && !Profiles.VerifyRemoteApiAccess(userName)) throw new RemoteApiAccessForbiddenException();

      return await LogIn(credentials);
    }

    public async Task<IUserFacade> LogInAndAllowRemoteAccess(string userName, string password)
    {
      _logger.Info("{message}", "Logging in through erp api and allowing remote access");
      var machineSid = _systemInformation.GetInfo().DeviceId;

      var credentials = new PlainAuthCredentials(userName, machineSid, password.ToCharArray(), null, 0);
      // Logs in without the remote access check, then turns access on for the user's group and SSO
      // hash.
      var userFacade = await LogIn(credentials);

      Profiles.SetRemoteApiAccessForGroup(userFacade.LoggedUserContext.GroupHash, userFacade.LoggedUserContext.SSOUserHash, true);

      return userFacade;
    }

    public async Task<IUserFacade> LogIn(IAuthCredentials credentials)
    {
      try
      {
        // The lock is held through the lookup and any sign-in, so these steps do not interleave
        // with other sign-ins that take the same lock; the finally block releases it.
        await _tokenService.WaitForAuthorizationLockAsync();
        string userHash = null;
        // Plain credentials need a temporary facade to get their user hash, and remembered
        // credentials carry it; any other type leaves it null and always goes to a new sign-in.
        if (credentials is PlainAuthCredentials plainCredentials)
        {
          userHash = await GetUserHash(plainCredentials);
        }
        else if (credentials is IAutoAuthCredentials autoAuthCredentials)
        {
          userHash = autoAuthCredentials.SSOUserHash;
        }
        if (userHash == null) return await AuthorizeUser(credentials);

        // An already authorized user with the same SSO hash is reused, and no new sign-in is made.
        var authorizedUser = _authorizedUsersService.GetAuthorizedUsers().FirstOrDefault(user => user.LoggedUserContext.SSOUserHash == userHash);

        if (authorizedUser != null)
        {
          return authorizedUser;
        }
        return await AuthorizeUser(credentials);
      }
      finally
      {
        _tokenService.ReleaseAuthorizationLock();
      }
    }

    private async Task<string> GetUserHash(PlainAuthCredentials credentials)
    {
      // This facade only serves to compute the hash and is not kept afterwards.
      var userFacade = _userFacadeFactory(_container.CreateChildContainer());
      userFacade.PrepareObjectsNeededForAuthentication();

      return await userFacade.SessionMaintaineer.GetUserHash(credentials);
    }

    private async Task<IUserFacade> AuthorizeUser(IAuthCredentials credentials)
    {
      var userFacade = _userFacadeFactory(_container.CreateChildContainer());
      userFacade.PrepareObjectsNeededForAuthentication();

      // The authorized users service signs in with this fresh facade, which is returned only if
      // that call finishes without throwing.
      await _authorizedUsersService.AuthorizeUser(credentials, userFacade);

      LogHelper.LogAuthorization(credentials, "Adding user to authorized users via erp api");
      return userFacade;
    }

    public async Task Logout(string token)
    {
      await _authorizedUsersService.LogoutAuthorizedUserByToken(token);
    }
  }
}
