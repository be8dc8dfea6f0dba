/*
 * Registers two named HttpClient configurations on a service collection and then carries those
 * registrations into a Unity container. Callers chain WithDefaultSettings before Build, because
 * Build only transfers what has already been added to the shared _services collection.
 */
using System;
using System.Net.Http;
using Communication;
using Microsoft.Extensions.DependencyInjection;
using Unity;
using Unity.Microsoft.DependencyInjection;

namespace DependencyInjectionConfiguration.OutOfContextDI
{
    public class HttpClientBuilder
    {
        /// <summary>
        /// Registrations accumulate on this caller-owned collection.
        /// </summary>
        private readonly IServiceCollection _services;

        public HttpClientBuilder(IServiceCollection services)
        {
            this._services = services;
        }

        public HttpClientBuilder WithDefaultSettings()
        {
            // Disabling ExpectContinue sends request bodies without first waiting for a
            // 100-continue reply. UseCookies = false stops the handler from keeping cookies
            // between calls.
            _services.AddHttpClient(
                    "LoggedUserHttpClientBase_DefaultHttpClientName",
                    client =>
                    {
                        client.DefaultRequestHeaders.ExpectContinue = false;
                        client.Timeout = TimeSpan.FromSeconds(LoggedUserHttpClientBase.DEFAULT_HTTP_TIMEOUT);
                    })
                .ConfigurePrimaryHttpMessageHandler(_ => new HttpClientHandler { UseCookies = false });

            _services.AddHttpClient(
                    "LongTimeoutClient",
                    client =>
                    {
                        client.DefaultRequestHeaders.ExpectContinue = false;
                        // Same setup as the default client except for the longer timeout constant,
                        // in seconds.
                        client.Timeout = TimeSpan.FromSeconds(LoggedUserHttpClientBase.LONG_TIMEOUT_HTTP_TIMEOUT);
                    })
                .ConfigurePrimaryHttpMessageHandler(_ => new HttpClientHandler { UseCookies = false });
            return this;
        }
        public void Build(IUnityContainer container)
        {
            // The returned provider is discarded; the call is made to populate the given Unity
            // container.
            _services.BuildServiceProvider(container);
        }
    }
}
