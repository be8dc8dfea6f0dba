/*
 * Blocks startup until no TCP listener holds the service API port, polling once a second and from
 * time to time trying to kill whatever holds it.
 */
using System;

using CoreStructure.HighLevel.Exceptions;

using Helpers.Logging;

using Polly;
using Polly.Retry;

using System.Net.NetworkInformation;
using System.Net;

namespace Sandbox2.Helpers
{
    public class PortChecker
    {
        private const int RetriesToTryKillProcess = 10;
        
        private void EnsureHttpPortIsFree()
        {
            IPGlobalProperties ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
            IPEndPoint[] activeTcpListeners = ipGlobalProperties.GetActiveTcpListeners();

            foreach (var endpoint in activeTcpListeners)
            {
                // Any listener address counts; only the port number is compared.
                if (endpoint.Port == BrandingValues.Branding.ServiceApiPort)
                {
                    AppLoggerWrapper.Warn($"Port error {endpoint.Address} {endpoint.Port}");
                    throw new PortIsUsedException(BrandingValues.Branding.ServiceApiPort);
                }
            }
        }

        public void EnsureHttpPortIsFreeWithRetry()
        {
            // Up to 240 retries one second apart, about four minutes, after which
            // PortIsUsedException propagates to the caller.
            RetryPolicy waitAndRetryPolicy = Policy
                .Handle<PortIsUsedException>()
                .WaitAndRetry(
                    retryCount: 240,
                    sleepDurationProvider: _ => TimeSpan.FromSeconds(1),
                    onRetry: (ex, ts, retryNumber, context) =>
                    {
                        AppLoggerWrapper.Warn("Port is in use " + ts.ToString() + " " + retryNumber.ToString(), ex);
                        // Kill attempts start at retry 10 and repeat every fifth retry: 10, 15, 20
                        // and so on up to 240.
                        if (retryNumber >= RetriesToTryKillProcess && retryNumber % 5 == 0)
                        {
                            ProcessKiller.KillProcess(BrandingValues.Branding.ServiceApiPort);
                        }
                    });

            // Runs the check once, then retries it while it throws.
            waitAndRetryPolicy.Execute(EnsureHttpPortIsFree);
        }
    }
}
