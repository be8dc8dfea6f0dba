/*
 * Base for remoting channel configurators. It stores the port, supplies binary formatter sink
 * providers and the derived port name, and leaves channel creation and the URI format to
 * subclasses. GetCurrentConfigurator returns the IPC implementation. ConfigureLifetimeServices
 * writes the same static lease settings as the host's own lifetime setup, so whichever of them
 * runs last decides the values.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.Serialization.Formatters;

namespace galraRix.Api.Remoting
{
    public abstract class IBardChannelConfigurator : MainLogicV2.IChannelConfigurator
    {
        protected const string HostName = "localhost";

        public abstract IChannel ConfigureClientChannel();
        public abstract IChannel ConfigureServerChannel();
        public abstract IChannel ConfigureServerChannel(string customChannelName);
        public abstract string GetChannelUri(int port);

        /// <summary>
        /// Random.Next excludes the upper bound, so the result lies between 3000 and 9999.
        /// </summary>
        public static int GenerateGuiPort()
        {
            Random randomGenerator = new Random();
            return randomGenerator.Next(3000, 10000);
        }

        protected int Port { get; private set; }

        public IBardChannelConfigurator(int port)
        {
            Port = port;
        }

        public static void ConfigureLifetimeServices()
        {
            LifetimeServices.LeaseTime = TimeSpan.FromDays(3650); // lease czasowy
            LifetimeServices.LeaseManagerPollTime = TimeSpan.FromMinutes(10); // sprawdzanie
            LifetimeServices.RenewOnCallTime = TimeSpan.FromMinutes(10); // wydłużanie czasu życia każdego obiektu, z którym wywołano API
            LifetimeServices.SponsorshipTimeout = TimeSpan.FromMinutes(10); // ignorowane, bo nie używamy Sponsorów
        }

        public static MainLogicV2.IChannelConfigurator GetCurrentConfigurator(int port)
        {
            return new IpcChannelConfigurator(port);
        }

        /// <summary>
        /// Each get builds a new provider. TypeFilterLevel.Low limits which types the server
        /// formatter deserializes from incoming calls.
        /// </summary>
        public IServerChannelSinkProvider ServerChannelSinkProvider
        {
            get
            {
                BinaryServerFormatterSinkProvider binaryServerFormatterSinkProvider = new BinaryServerFormatterSinkProvider();
                binaryServerFormatterSinkProvider.TypeFilterLevel = TypeFilterLevel.Low;

                return binaryServerFormatterSinkProvider;
            }
        }

        public IClientChannelSinkProvider ClientChannelSinkProvider
        {
            get
            {
                BinaryClientFormatterSinkProvider binaryClientFormatterSinkProvider = new BinaryClientFormatterSinkProvider();

                return binaryClientFormatterSinkProvider;
            }
        }

        /// <summary>
        /// Port name derived from the stored Port. The IPC client channel uses it as its portName.
        /// </summary>
        public string HostPort
        {
            get
            {
                return galraRix.BrandingConstants.GetRemotingPortName(Port);
            }
        }
    }
}
