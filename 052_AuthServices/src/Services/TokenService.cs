/*
 * Keeps client tokens for signed-in users, along with the single lock that serializes sign-ins.
 * Tokens are saved to the profile store and cached in memory per user identity; validation checks
 * the cache, then the store, and caches any hit from the store. Pending tokens mark a background
 * sign-in in progress: AddPendingAuthorization takes the lock before marking, and
 * ReleasePendingAuthorization clears the mark and releases the lock, so the two calls go in pairs.
 */
namespace AuthServices.Services
{
  using System;
  using System.Collections.Concurrent;
  using System.Collections.Generic;
  using System.Threading;
  using System.Threading.Tasks;

  using AuthServices.Services.Helpers;
  using AuthServices.Services.Interfaces;

  using global::Helpers;
  using global::Helpers.Logging;

  using Profiles.DTOs;
  using Profiles.Interfaces;

  public sealed class TokenService : ITokenService
  {
    private readonly IIB24Profiles _profiles;

    /// <summary>
    /// With an initial and maximum count of 1, at most one caller holds it at a time.
    /// </summary>
    private readonly SemaphoreSlim _authorizationPendingLock = new SemaphoreSlim(1, 1);

    private readonly ConcurrentMultiValueStore<string> _authorizationPendingClientTokens =
      new ConcurrentMultiValueStore<string>(IbardLogManager.ApplicationWideLogger);

    /// <summary>
    /// HashSet is not thread-safe, so every read or write of this map and its sets here happens
    /// under _clientTokensLock.
    /// </summary>
    private readonly IDictionary<UserIdentity, HashSet<string>> _userToTokenMap = new ConcurrentDictionary<UserIdentity, HashSet<string>>();

    private readonly object _clientTokensLock = new object();

    public TokenService(IIB24Profiles profiles)
    {
      _profiles = profiles;
    }

    public void SaveClientToken(string clientToken, ILoggedUserContext userContext)
    {
      AppLoggerWrapper.Info("Storing client token");

      // The token is checked before anything is written to the store or the cache.
      if (string.IsNullOrEmpty(clientToken))
        throw new ArgumentException("Token cannot be null or empty", nameof(clientToken));

      _profiles.SaveClientToken(clientToken, userContext.GroupHash, userContext.SSOUserHash);
      AddTokenToUser(new UserIdentity(userContext), clientToken);
    }

    public bool TokenIsValidForGivenUser(string clientToken, ILoggedUserContext userContext)
    {
      var user = new UserIdentity(userContext);
      // Checks the cache first; a hit in the database is added to the cache, so the next check for
      // the same pair stays in memory.
      return IsTokenInUserCache(user, clientToken) || TryLoadTokenFromDatabase(user, clientToken);
    }

    private bool IsTokenInUserCache(UserIdentity user, string clientToken)
    {
      lock (_clientTokensLock)
      {
        return _userToTokenMap.TryGetValue(user, out var tokens) && tokens.Contains(clientToken);
      }
    }

    private bool TryLoadTokenFromDatabase(UserIdentity user, string clientToken)
    {
      if (!_profiles.FindClientToken(clientToken, user)) return false;
      AddTokenToUser(user, clientToken);
      return true;
    }

    public void AddTokenToUser(UserIdentity user, string token)
    {
      AppLoggerWrapper.Info($"Storing token in application, user: {user.UserId}");
      lock (_clientTokensLock)
      {
        if (!_userToTokenMap.TryGetValue(user, out var tokens))
        {
          tokens = new HashSet<string>();
          _userToTokenMap[user] = tokens;
        }
        tokens.Add(token);
      }
    }

    public void RemoveTokenFromUser(UserIdentity user, string token)
    {
      AppLoggerWrapper.Info($"Removing token from user, user: {user.UserId}");
      lock (_clientTokensLock)
      {
        // An unknown user or token returns quietly; an emptied set is dropped, so the map never
        // keeps an empty entry.
        if (!_userToTokenMap.TryGetValue(user, out var tokens) || !tokens.Remove(token))
          return;

        if (tokens.Count == 0)
        {
          _userToTokenMap.Remove(user);
        }
      }
    }

    public async Task AddPendingAuthorization(string clientToken)
    {
      // The lock taken here is not released by this method; ReleasePendingAuthorization releases
      // it.
      await WaitForAuthorizationLockAsync();
      AppLoggerWrapper.Info("Marking authentication token as pending");
      _authorizationPendingClientTokens.Add(clientToken);
    }

    public void ReleasePendingAuthorization(string clientToken)
    {
      // An unknown token returns without releasing the lock, so only a token added by
      // AddPendingAuthorization frees it.
      if (!_authorizationPendingClientTokens.Contains(clientToken))
      {
        AppLoggerWrapper.Warn("Attempted to release a non-existent pending token");
        return;
      }

      _authorizationPendingClientTokens.Remove(clientToken);
      AppLoggerWrapper.Info("Release pending authorization token");
      ReleaseAuthorizationLock();
    }

    public async Task WaitForAuthorizationLockAsync()
    {
      await _authorizationPendingLock.WaitAsync();
    }

    public void ReleaseAuthorizationLock()
    {
      // Releasing only at count 0 keeps the count at 1 or below, where a second Release would
      // throw SemaphoreFullException; the method does not check who holds the lock.
      if (_authorizationPendingLock.CurrentCount == 0)
        _authorizationPendingLock.Release();
    }

    public bool IsAuthorizationPending(string clientToken)
    {
      return _authorizationPendingClientTokens.Contains(clientToken);
    }
  }
}
