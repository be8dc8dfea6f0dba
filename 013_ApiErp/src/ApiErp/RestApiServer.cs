/*
 * Starts the self-hosted OWIN API on HTTPS port 8247 on all host names and checks that it is
 * reachable. Start registers the SSL certificate for the port, retries WebApp.Start until it
 * succeeds, then calls /connection-test over loopback. If that test fails, it stops the server,
 * unregisters the certificate and starts once more without testing again. The retry delay is
 * instance state shared by every StartApi call.
 */
using AuthServices.Services.Interfaces;
using Helpers;
using Helpers.Logging;
using Microsoft.Owin.Hosting;
using Polly;
using System;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;

namespace ApiErp
{
    public class RestApiServer
    {
        const int Port = 8247;
        const string AddressBase = "https://*";
        readonly string _address;
        readonly IServiceAdministrator _serviceAdministrator;
        IDisposable _server;

        /// <summary>
        /// Each retry's wait is read from _delay before the retry callback doubles it, and _delay
        /// is never reset. Waits run 2000, 4000, 8000 ms and so on. The cap is checked before
        /// doubling, so 16,384,000 still doubles, and every later wait is 32,768,000 ms.
        /// </summary>
        int _delay = 2000;
        readonly int _maxDelay = 21600000; // 6h

        public RestApiServer(IServiceAdministrator serviceAdministrator)
        {
            _address = string.Format($@"{AddressBase}:{Port}/");
            _serviceAdministrator = serviceAdministrator;
        }

        public void Start()
        {
            StartApi();

            bool connectionTestSuccessful = ConnectionTest();

            if (!connectionTestSuccessful)
            {
                // ssl could behave in unusual way, we are forcing resetting certificate
                // -> removing certificate and regiter it again
                // avoiding infinite loop caused by ConnectionTest called in Start()
                RestartWithSslReregistration();
            }
        }

        void StartApi()
        {
            CertificateManager.RegisterSll(Port);

            var policy = Policy
                .Handle<Exception>()
                .WaitAndRetryForever(
                    attempt => TimeSpan.FromMilliseconds(_delay),
                    (exception, timespan) =>
                    {
                        IbardLogManager.ApplicationWideLogger.Info("{message} {delay} {exception}", "Error trying to start ERP API", timespan.TotalMilliseconds, exception);
                        if (_delay < _maxDelay)
                        {
                            _delay *= 2;
                        }
                    }
            );

            // Execute blocks until WebApp.Start succeeds, so Start only reaches ConnectionTest
            // with a running server.
            policy.Execute(() =>
                _server = WebApp.Start(_address, builder => new Startup(_serviceAdministrator).Configuration(builder))
            );
        }

        void RestartWithSslReregistration()
        {
            Stop();

            CertificateManager.UnregisterSll(Port);
            StartApi();
        }

        public bool ConnectionTest()
        {
            try
            {
                // This path is on ProfileFinderMidleware's anonymous list, so the test needs no
                // token; any non-2xx reply or any exception counts as failure.
                var uri = new Uri($@"https://127.0.0.1:{Port}/connection-test");
                var request = new HttpRequestMessage(HttpMethod.Get, uri);

                var handler = new HttpClientHandler
                {
                    ServerCertificateCustomValidationCallback = (message, certificate2, chain, sslPolicyErrors) => CertificateValidator.Validate(message, certificate2, chain, sslPolicyErrors)
                };

                using (var client = new HttpClient(handler))
                {
                    // This blocks on the send with .Result; send failures, including a certificate
                    // rejected by CertificateValidator, surface as an AggregateException in the
                    // catch below.
                    var response = client.SendAsync(request, HttpCompletionOption.ResponseContentRead).Result;

                    if(!response.IsSuccessStatusCode)
                    {
                        IbardLogManager.ApplicationWideLogger.Info("{message}", "Api ConnectionTest failed");
                    }

                    return response.IsSuccessStatusCode;
                }
            }
            catch (Exception ex)
            {
                IbardLogManager.ApplicationWideLogger.Error(ex, "{message}", "Api ConnectionTest failed");
                return false;
            }
        }

        public void Stop()
        {
            _server?.Dispose();
        }
    }
}
