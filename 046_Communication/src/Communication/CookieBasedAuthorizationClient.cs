using System;
using Communication.Exceptions;
using NLog;
using System.Threading.Tasks;

namespace Communication
{
    /// <summary>
    /// Base for clients whose calls fail with UnauthorizedException when the session has expired.
    /// </summary>
    public class CookieBasedAuthorizationClient
    {
        protected readonly IUserSessionMaintainer _sessionMaintainer;
        private readonly ILogger _logger;

        //just to match requirements of mocking tools
        public CookieBasedAuthorizationClient() { }

        public CookieBasedAuthorizationClient(IUserSessionMaintainer sessionMaintainer, ILogger logger)
        {
            _sessionMaintainer = sessionMaintainer;
            _logger = logger;
        }

        /// <summary>
        /// This method wraps any request from http clients. It catches exceptions from inner request invocation 
        /// and renews local session using login / renew action from sso (depends on the context).
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request">Any request method</param>
        /// <returns></returns>
        protected async Task<T> RequestWithReAuthorization<T>(Func<Task<T>> request, int reAuthTries = 2)
        {
            int tryNr = 0;
            // The loop makes tries - 1 guarded attempts, each followed by a session renewal on
            // UnauthorizedException; the call after the loop is the last one. With the default 2
            // that is one guarded call, one renewal, one final call. With tries of 1 or less, only
            // the final unguarded call runs.
            while (tryNr < reAuthTries - 1)
            {
                try
                {
                    // tryNr only reaches 2 when tries is 4 or more, so the warning starts from the
                    // third attempt.
                    if (tryNr > 1) // avoid log spam in normal operations
                        _logger.Warn("{message} {retryNumber}","Next try to request with refreshed session id", tryNr);

                    return await request();
                }
                catch (UnauthorizedException)
                {
                    await _sessionMaintainer.RenewLocalSession();
                }
                catch (Exception e)
                {
                    _logger.Error("{message} {exception}","Request with reauthorization error",
                        e.Message );

                    // Any error other than UnauthorizedException ends the retries at once.
                    throw;
                }
                tryNr++;
            }
            /*
             *At end normal attempt to get any response from the request. Exception (if any) will be thrown.
             * That is here because if this was the last "permitted" request then RenewLocalSession would be
             * called after last communication can not be done which is not correct as the session was checked
             * after previous attempt not now.
             */
            return await request(); 
        }

        protected Task RequestWithReAuthorization(Func<Task> request, int reAuthTries = 2)
        {
            // Wraps the call so the typed retry loop can be reused; the bool is discarded.
            return RequestWithReAuthorization<bool>(async () =>
                {
                    await request();
                    return true;
                },
                reAuthTries);
        }
    }
}
