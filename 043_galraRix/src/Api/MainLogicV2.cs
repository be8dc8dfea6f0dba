/*
 * Starts the IPC remoting host. It registers a server channel and a client channel, publishes
 * ApiProvider as a singleton well-known object, and passes it the service administrator through a
 * static property. It then fills the API version registry and sets lease lifetimes. All of these
 * steps change process-wide static remoting state.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Contexts;
using System.Runtime.Remoting.Lifetime;
using System.Security.Permissions;
using AuthServices.Services.Interfaces;
using galraRix.Api.Remoting;
using galraRix.ApiServices.Remoting;

namespace galraRix.Api
{
    public class MainLogicV2 
    {
        public interface IChannelConfigurator
        {
            string GetChannelUri(int port);
            IChannel ConfigureClientChannel();
            IChannel ConfigureServerChannel();
            IChannel ConfigureServerChannel(string customChannelName);
        }

        public static IChannelConfigurator GetCurrentConfigurator(int port)
        {
            return new IpcChannelConfigurator(port);
        }

        /// <summary>
        /// Under code access security, the demand requires every caller up the stack to hold the
        /// Infrastructure permission.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.Infrastructure)]
        public static void StartRemoting(IServiceAdministrator serviceAdministrator)
        {
            IChannelConfigurator channelConfigurator = IBardChannelConfigurator.GetCurrentConfigurator(galraRix.BrandingConstants.ServicePort);

            ChannelServices.RegisterChannel(channelConfigurator.ConfigureServerChannel(), false);
            ChannelServices.RegisterChannel(channelConfigurator.ConfigureClientChannel(), false);

            RemotingConfiguration.RegisterWellKnownServiceType(
                typeof(ApiProvider), "ApiProvider", WellKnownObjectMode.Singleton);

            // The property is static, so every client call into the singleton ApiProvider sees
            // this same administrator.
            ApiProvider.ServiceAdministrator = serviceAdministrator;

            ApiRegistryEntry.AddAllApiVersionsToRegistry();

            ConfigureLifetimeServices();
        }

        private static void ConfigureLifetimeServices()
        {
            // A 3650-day lease, about ten years, means leases in practice do not expire while the
            // service runs. Lease polling and renew-on-call both run hourly.
            LifetimeServices.LeaseTime = TimeSpan.FromDays(3650); // lease czasowy
            LifetimeServices.LeaseManagerPollTime = TimeSpan.FromMinutes(60); // sprawdzanie
            LifetimeServices.RenewOnCallTime = TimeSpan.FromMinutes(60); // wydłużanie czasu życia każdego obiektu, z którym wywołano API
            LifetimeServices.SponsorshipTimeout = TimeSpan.FromMinutes(1); // ignorowane, bo nie używamy Sponsorów
        }
    }
}
