/*
 * Caches two Windows access tokens for reuse: one for the current Windows identity and one for the
 * active session of the user whose SID the context supplies. Each token has a Set that obtains and
 * stores it, a Get that returns the stored handle or null, and a Clear that disposes it and resets
 * the field. All field access goes through one lock. Get hands out the stored handle itself, so a
 * later Clear disposes what callers hold.
 */
using Helpers;
using Microsoft.Win32.SafeHandles;
using System;
using System.Security.Principal;

namespace CoreStructure.WindowsServices
{
    public class WindowsTokensService : IWindowsTokensService
    {
        readonly private ILoggedUserContext _loggedUserContext;
        readonly private NLog.ILogger _logger;
        readonly private object _lockObject = new object();
        SafeAccessTokenHandle _systemToken; //Applied to case in which service A (localSystem) is calling service B (localService) and this service wants to impersonate user
        SafeAccessTokenHandle _userWindowsSessionToken; //If services don't use (NT AUTHORITY \ Local system) logged user info should be set based on this two actions

        public WindowsTokensService(ILoggedUserContext loggedUserContext)
        {
            _loggedUserContext = loggedUserContext;
            _logger = _loggedUserContext.GetLogger();
        }

        public void SetSystemToken()
        {
            lock (_lockObject)
            {
                // A handle that is still open and valid is kept, so repeated calls do not fetch a
                // new token.
                if (_systemToken != null && !_systemToken.IsInvalid && !_systemToken.IsClosed)
                    return;
                _logger.Info("{message}", "Getting system token");
                _systemToken = WindowsIdentity.GetCurrent().AccessToken;
            }
        }

        public SafeAccessTokenHandle GetSystemToken()
        {
            lock (_lockObject)
            {
                return _systemToken;
            }
        }

        public void ClearSystemToken()
        {
            lock (_lockObject)
            {
                try
                {
                    // A failing Dispose is only logged, and the field is still reset in finally,
                    // so the next Set fetches a new token.
                    _systemToken?.Dispose();
                }
                catch (Exception ex)
                {
                    _logger.Error(ex, "{message}", "Error while clearing system token");
                }
                finally
                {
                    _systemToken = null;
                }
            }
        }

        public void SetUserWindowsSessionToken()
        {
            _logger.Info("{message} {sid}", "Getting user name by sid", _loggedUserContext.UserSid);
            // The SID is translated to the DOMAIN\name form that GetUserToken compares against
            // session users. This native lookup runs outside the lock, and its failures propagate
            // as exceptions.
            SecurityIdentifier securityIdentifier = new SecurityIdentifier(_loggedUserContext.UserSid);
            NTAccount account = (NTAccount)securityIdentifier.Translate(typeof(NTAccount));
            _logger.Info("{message} {sid}", "Getting token by user name", account.Value);
            var token = WindowsUserInpersonationRunner.GetUserToken(account.Value, _logger);

            lock (_lockObject)
            {
                // Only the first usable token is kept, and a later one is disposed so no handle
                // leaks. Refreshing therefore needs ClearUserWindowsSessionToken first.
                if (_userWindowsSessionToken == null && !token.IsInvalid && !token.IsClosed)
                {
                    _userWindowsSessionToken = token;
                }
                else
                    token.Dispose();
            }
        }

        public SafeAccessTokenHandle GetUserWindowsSessionToken()
        {
            lock (_lockObject)
            {
                return _userWindowsSessionToken;
            }
        }

        public void ClearUserWindowsSessionToken()
        {
            lock (_lockObject)
            {
                try
                {
                    _userWindowsSessionToken?.Dispose();
                }
                catch (Exception ex)
                {
                    _logger.Error(ex, "{message}", "Error while clearing user windows session token");
                }
                finally
                {
                    _userWindowsSessionToken = null;
                }
            }
        }
    }
}
