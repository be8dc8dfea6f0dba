/*
 * Builds the IPC remoting channels for local calls: a client channel with a unique name, and a
 * server channel that is guarded by a security descriptor on Windows. The server listens on a port
 * name made from localhost and the fixed service port. The client uses the base class's HostPort,
 * which is derived from this configurator's own port.
 */
using System;
using System.Collections;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Security.AccessControl;
using System.Security.Principal;
using Helpers;

namespace galraRix.Api.Remoting
{
    internal class IpcChannelConfigurator : IBardChannelConfigurator
    {
        public override string GetChannelUri(int port)
        {
            return "ipc://" + HostName + ":" + port.ToString();
        }

        public IpcChannelConfigurator(int port) : base(port) { }


        public override IChannel ConfigureClientChannel()
        {
            IDictionary props = new Hashtable();
            // A fresh GUID gives every client channel a distinct name. Registering two channels
            // with the same name in one domain fails, so this lets several client channels
            // coexist.
            props["name"] = "Dalnerix IBARD_" + Guid.NewGuid().ToString();
            props["priority"] = "1";
            props["portName"] = HostPort;
            props["exclusiveAddressUse"] = "false";
            props["connectiontimeout"] = "20000"; //pewnie w ms

            IpcClientChannel ipcClientChannel = new IpcClientChannel(props, this.ClientChannelSinkProvider);

            return ipcClientChannel;
        }

        /// <summary>
        /// An empty name leaves the name key unset below, so the channel takes its default name.
        /// </summary>
        public override IChannel ConfigureServerChannel()
        {
            return ConfigureServerChannel(string.Empty);
        }

        public override IChannel ConfigureServerChannel(string customChannelName)
        {
            IDictionary props = new Hashtable();

            if (!string.IsNullOrEmpty(customChannelName))
            {
                props["name"] = customChannelName;
            }

            props["priority"] = "1";
            // Uses ServicePort rather than the configurator's Port, so every server channel built
            // here listens on the same name whatever port was passed to the constructor.
            props["portName"] = string.Format("{0}:{1}", HostName, galraRix.BrandingConstants.ServicePort);
            props["exclusiveAddressUse"] = "false";

            // Mono's IPC channel (a local socket) has no constructor that takes a pipe's access
            // control list, and a method that names it cannot run there: the secured channel is
            // built in a method of its own, on Windows only.
            IpcServerChannel ipcServerChannel = Environment.OSVersion.Platform == PlatformID.Win32NT
                ? CreateSecuredServerChannel(props)
                : new IpcServerChannel(props, this.ServerChannelSinkProvider);

            return ipcServerChannel;
        }

        private IpcServerChannel CreateSecuredServerChannel(IDictionary props)
        {
            CommonSecurityDescriptor securityDescriptor = GetSecurityDescriptor();

            return new IpcServerChannel(props, this.ServerChannelSinkProvider, securityDescriptor);
        }

        /// <summary>
        /// Denies the network logon SID and allows authenticated users. Deny entries are ordered
        /// before allow entries, so a network user who is also authenticated is refused. The group
        /// is set to authenticated users, and the owner is then replaced with the local user's SID.
        /// </summary>
        private static CommonSecurityDescriptor GetSecurityDescriptor()
        {
            SecurityIdentifier localUserSid = WindowsPrincipalHelper.SecurityIdentifier;
            SecurityIdentifier onlyAuthenticatedUsers = new SecurityIdentifier(WellKnownSidType.AuthenticatedUserSid, null);
            SecurityIdentifier unauthenticatedSid = new SecurityIdentifier(WellKnownSidType.NetworkSid, null);

            DiscretionaryAcl dacl = new DiscretionaryAcl(false, false, 1);

            dacl.AddAccess(AccessControlType.Deny, unauthenticatedSid, 2032031, InheritanceFlags.None,
                PropagationFlags.None);
            dacl.AddAccess(AccessControlType.Allow, onlyAuthenticatedUsers, 2032031, InheritanceFlags.None,
                           PropagationFlags.None);

            CommonSecurityDescriptor securityDescriptor =
            new CommonSecurityDescriptor(false, false, ControlFlags.DiscretionaryAclPresent, onlyAuthenticatedUsers, null, null, dacl);
            securityDescriptor.Owner = localUserSid;

            return securityDescriptor;
        }
    }
}
