using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Remoting.Proxies;

namespace galraRix.Api
{
    /// <summary>
    /// Derives from MarshalByRefObject, so the service receives a proxy and calls to Ping run in
    /// this process through the server channel registered in Open. The empty body is enough for the
    /// call to complete.
    /// </summary>
    class ClientCallback : MarshalByRefObject, IApiCallback
    {
        public void Ping()
        {
        }
    }

    /// <summary>
    /// Klasa wykonująca konfigurację połączenia.
    /// </summary>
    class ChannelConfigurator
    {
        /// <summary>
        /// Port używany przez usługę nadrzędną w aplikacji.
        /// </summary>
        public const int ServicePort = 9091;

        /// <summary>
        /// Both the client port name and the channel URI use this host, so the client and the
        /// service must agree on it for the IPC port to be found.
        /// </summary>
        private const string HostName = @"localhost";

        /// <summary>
        /// Prawa dostępu do portu IPC nadawane w DACL.
        /// </summary>
        private const int IpcPortAccessRights = 0x1F019F;

        /// <summary>
        /// Losowo wybiera port, na którym będzie uruchomiony kanał serwera klienta.
        /// </summary>
        /// <returns>
        /// Losowo wybrany port.
        /// </returns>
        public static int GenerateGuiPort() 
        {
            // A new Random is seeded from the clock on each call, so two calls in quick succession
            // can return the same port.
            Random random = new Random();
            // The upper bound is exclusive, so the result is between 3000 and 9999.
            return random.Next(3000,10000);
        }

        /// <summary>
        /// This is this process's own IPC port. It is used by both the client and the server
        /// channel, while GetChannelUri takes the target port separately.
        /// </summary>
        private int Port { get; set; }

        #region Konstruktory

        /// <summary>
        /// Konstruktor konfiguracji.
        /// </summary>
        /// <param name='port'>
        /// Port 'hosta'.
        /// </param>
        public ChannelConfigurator(int port) 
        {
            Port = port;
        }
        #endregion
        /// <summary>
        /// Konfiguruje długoterminowość połączeń.
        /// </summary>
        public static void ConfigureLifetimeServices()
        {
            // The lease lasts ten years, so objects marshalled from this process are in practice
            // never collected by the lease manager while the process lives.
            System.Runtime.Remoting.Lifetime.LifetimeServices.LeaseTime = TimeSpan.FromDays(10 * 365);
            // The lease manager checks for expired leases every ten minutes. Each call renews the
            // lease for at least ten minutes, and sponsors get ten minutes to respond.
            System.Runtime.Remoting.Lifetime.LifetimeServices.LeaseManagerPollTime = TimeSpan.FromMinutes(10);
            System.Runtime.Remoting.Lifetime.LifetimeServices.RenewOnCallTime = TimeSpan.FromMinutes(10);
            System.Runtime.Remoting.Lifetime.LifetimeServices.SponsorshipTimeout = TimeSpan.FromMinutes(10);
        }

        private IServerChannelSinkProvider ServerChannelSinkProvider
        {
            get
            {
                // Low is the strictest filter level. It limits which types the server channel will
                // deserialize from incoming messages, such as callbacks from the service.
                var serverProvider = new BinaryServerFormatterSinkProvider
                {
                    TypeFilterLevel = TypeFilterLevel.Low
                };
                return serverProvider;
            }
        }
        private IClientChannelSinkProvider ClientChannelSinkProvider
        {
            get
            {
                // Each read of this property creates a new provider, so every channel gets its own
                // sink chain.
                var clientProvider = new BinaryClientFormatterSinkProvider();
                return clientProvider;
            }
        }

        private string HostPort => HostName + ":" + Port;

        public string GetChannelUri(int port)
        {
            return "ipc://" + HostName + ":" + port;
        }

        /// <summary>
        /// Konfiguruje kanał po stronie klienta.
        /// </summary>
        /// <returns>
        /// Nowy kanał klienta.
        /// </returns>
        public IChannel ConfigureClientChannel()
        {
            IDictionary props = new Hashtable();
            // A unique name on each call keeps RegisterChannel from rejecting a second client
            // channel because of a duplicate name.
            props["name"] = "api_" + Guid.NewGuid().ToString();
            props["priority"] = "1";
            props["portName"] = HostPort;
            // With "false", the port name does not demand exclusive ownership.
            props["exclusiveAddressUse"] = "false";
            // The value is in milliseconds, so 20000 is 20 seconds.
            props["connectiontimeout"] = "20000";
            // The client channel shares HostPort with the server channel, so both use the same
            // port name.
            var channel = new IpcClientChannel(props, ClientChannelSinkProvider);
            return channel;
        }

        public IChannel ConfigureServerChannel()
        {
            // With an empty name, no "name" key is set and the channel keeps its default name.
            return ConfigureServerChannel(string.Empty);
        }

        private IChannel ConfigureServerChannel(string customChannelName)
        {
            IDictionary props = new Hashtable();

            // A null or empty name leaves the "name" key out entirely.
            if (!string.IsNullOrEmpty(customChannelName))
            {
                props["name"] = customChannelName;
            }
            props["priority"] = "1";
            props["portName"] = HostPort;
            props["exclusiveAddressUse"] = "false";

            var securityDescriptor = GetSecurityDescriptor();
            // The security descriptor restricts which accounts may open this process's IPC port.
            var channel = new IpcServerChannel(props, ServerChannelSinkProvider, securityDescriptor);

            return channel;
        }

        private static CommonSecurityDescriptor GetSecurityDescriptor()
        {
            // Dostęp z sieci jest zabroniony, dostęp mają uwierzytelnieni użytkownicy lokalni.
            // Uzasadnienie: http://msdn.microsoft.com/en-us/library/ms684335(VS.85).aspx

            SecurityIdentifier publicSid = WindowsPrincipalHelper.SecurityIdentifier; // user
            // The two-argument SecurityIdentifier constructor takes no domain SID for these
            // well-known types, which is why null is passed.
            SecurityIdentifier authSid = new SecurityIdentifier(WellKnownSidType.AuthenticatedUserSid, null);
            SecurityIdentifier netSid = new SecurityIdentifier(WellKnownSidType.NetworkSid, null);

            // Capacity 0x1 is only a starting size. The list grows to hold both entries added
            // below.
            var dacl = new DiscretionaryAcl(false, false, 0x1);

            // The network deny entry is added first. In the canonical order used by
            // CommonSecurityDescriptor, deny entries come before allow entries, so a network logon
            // is refused even though it is also an authenticated user.
            dacl.AddAccess(
                AccessControlType.Deny,
                netSid,
                IpcPortAccessRights,
                InheritanceFlags.None,
                PropagationFlags.None);

            // Any authenticated local account is allowed, not only the current user. This lets the
            // service, which may run under another account, call back into this client.
            dacl.AddAccess(
                AccessControlType.Allow,
                authSid,
                IpcPortAccessRights,
                InheritanceFlags.None,
                PropagationFlags.None);

            // authSid is passed as owner here but is replaced right below. Group and SACL are left
            // null.
            var securityDescriptor = new CommonSecurityDescriptor(
                false,
                false,
                ControlFlags.DiscretionaryAclPresent,
                authSid,
                null,
                null,
                dacl);

            // The current process user becomes the owner of the port's security descriptor.
            securityDescriptor.Owner = publicSid;

            return securityDescriptor;
        }

        /// <summary>
        /// The static constructor runs once per AppDomain, so the SID is read a single time and
        /// then reused for every descriptor.
        /// </summary>
        private static class WindowsPrincipalHelper
        {
            static WindowsPrincipalHelper()
            {
                WindowsIdentity wi = WindowsIdentity.GetCurrent();
                SecurityIdentifier = wi.User;
            }

            public static SecurityIdentifier SecurityIdentifier { get; private set; }
        }
    }

    class NativeMethods
    {
        /// <summary>
        /// Declared here but not called by the methods shown.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern IntPtr CreateEvent(IntPtr lpEventAttributes, bool bManualReset, bool bInitialState, string lpName);
    }


    /// <summary>
    /// Klasa tworząca obiekty zewnętrznego interfejsu API.
    /// </summary>
    [Guid(BrandingGuids.ApiFactoryStr)]
    [ComVisible(true)]
    public class GalraRixFactory : IGalraRixFactory
    {
        /// <summary>
        /// Both fields are static, so every factory instance in the process shares one configurator
        /// and one set of registered channels.
        /// </summary>
        private static ChannelConfigurator _channelConfigurator;
        private static bool _isOpened;
        protected IApiCallback _callback;

        /// <summary>
        /// Channels can be registered once per AppDomain. CreateInternal calls this only while
        /// _isOpened is false, so later factories reuse the first random port.
        /// </summary>
        private void Open()
        {
            int guiPort = ChannelConfigurator.GenerateGuiPort();
            _channelConfigurator = new ChannelConfigurator(guiPort);

            // The client channel is registered before the server channel.
            // ConfigureLifetimeServices runs last, before any object is created.
            var clientChannel = _channelConfigurator.ConfigureClientChannel();
            ChannelServices.RegisterChannel(clientChannel, false);

            var serverChannel = _channelConfigurator.ConfigureServerChannel();
            ChannelServices.RegisterChannel(serverChannel, false);

            ChannelConfigurator.ConfigureLifetimeServices();
        }

        protected IGalraRixV4 CreateInternal()
        {
            try
            {
                // The check is not locked, so concurrent first calls from different threads could
                // both run Open.
                if (!_isOpened)
                {
                    Open();
                    _isOpened = true;
                }

                // This points to the service's fixed port 9091, not to the random port this
                // process listens on.
                string channelUri = _channelConfigurator.GetChannelUri(ChannelConfigurator.ServicePort);

                // GetObject only builds a proxy. A missing service surfaces as a RemotingException
                // on the first call, CreateApi, which the outer catch translates.
                var provider = (IApiProvider)Activator.GetObject(typeof(IApiProvider), channelUri + "/ApiProvider");

                // A new callback is created for each API and stored in the protected field, which
                // is why the Create methods pass it to the wrapper right after CreateInternal
                // returns.
                _callback = new ClientCallback();
                IGalraRixSecured api = provider.CreateApi(_callback);

                // The service is told which process is authenticating, and then receives a handle
                // value that is valid inside this process.
                int processId = Process.GetCurrentProcess().Id;
                
                // Authentication is retried once when its third step fails.
                bool wasAuthenticationStartFaulted = false; 
                // The loop repeats only after the specific third-step message. A second
                // ApplicationException of any kind is rethrown because the flag is already set.
                do
                {
                    try
                    {
                        api.StartAuthentication(processId);
                        // GetTempFileName already creates an empty file, so it has to be opened
                        // with FileMode.Open. The handle stays open only for the
                        // ProcessAuthentication call.
                        using (var tempFileStream = new FileStream(Path.GetTempFileName(), FileMode.Open))
                        {
                            // The raw handle value is sent as an int. The using block keeps the
                            // stream alive, so the handle stays valid while the call runs.
                            api.ProcessAuthentication(tempFileStream.SafeFileHandle.DangerousGetHandle().ToInt32());
                        }

                        api.FinalizeAuthentication();
                        break;
                    }
                    catch (ApplicationException e)
                    {
                        if(wasAuthenticationStartFaulted) throw;
                        // This compares the exact message text. If the service changes the
                        // wording, no retry happens.
                        if (e.Message == "Third step of API authentication failed")
                        {
                            wasAuthenticationStartFaulted = true;
                        }
                        else
                        {
                            throw;
                        }
                    }
                } while (wasAuthenticationStartFaulted);

                return api;
            }
            catch (RemotingException)
            {
                // Remoting failures are replaced with a message telling the user the application
                // may be missing or outdated, and the original exception is not kept.
                throw new InvalidOperationException(string.Format("Nie udało się połączyć z {0}. Jeśli program działa, może to oznaczać, że nie zainstalowano najnowszej wersji aplikacji.", BrandingConstants.AppName));
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Tworzy obiekt udostępniający API.
        /// </summary>
        /// <returns>
        /// Obiekt API.
        /// </returns>
        public IGalraRix Create()
        {
            // Create and CreateV2 both return the V2 wrapper around the V4 object built by
            // CreateInternal.
            return new IGalraRixWrapperV2(CreateInternal(), _callback);
        }
    }


    /// <summary>
    /// Klasa tworząca obiekty zewnętrznego interfejsu API.
    /// </summary>
    [ComVisible(true)]
    [Guid(BrandingGuids.ApiFactory2Str)]
    public class GalraRixFactoryV2 : GalraRixFactory, IGalraRixFactoryV2
    {
        /// <summary>
        /// Tworzy obiekt udostępniający API V2.
        /// </summary>
        /// <returns>
        /// Obiekt API.
        /// </returns>
        public IGalraRixV2 CreateV2()
        {
            return new IGalraRixWrapperV2(CreateInternal(), _callback);
        }
    }

    /// <summary>
    /// Klasa tworząca obiekty zewnętrznego interfejsu API.
    /// </summary>
    [ComVisible(true)]
    [Guid(BrandingGuids.ApiFactory3Str)]
    public class GalraRixFactoryV3 : GalraRixFactory, IGalraRixFactoryV3
    {
        /// <summary>
        /// Tworzy obiekt udostępniający API V3.
        /// </summary>
        /// <returns>
        /// Obiekt API.
        /// </returns>
        public IGalraRixV3 CreateV3()
        {
            return new IGalraRixWrapperV3(CreateInternal(), _callback);
        }
    }

    /// <summary>
    /// Klasa tworząca obiekty zewnętrznego interfejsu API.
    /// </summary>
    [ComVisible(true)]
    [Guid(BrandingGuids.ApiFactory4Str)]
    public class GalraRixFactoryV4 : GalraRixFactory, IGalraRixFactoryV4
    {
        /// <summary>
        /// Tworzy obiekt udostępniający API V4.
        /// </summary>
        /// <returns>
        /// Obiekt API.
        /// </returns>
        public IGalraRixV4 CreateV4()
        {
            return new IGalraRixWrapperV4(CreateInternal(), _callback);
        }
    }

    #region Struktury INetInfo

    /// <seealso cref="galraRix.Api.INetItemInfo" />
    [Serializable]
    [Guid(BrandingGuids.NetFolderInfoStr)]
    [ComVisible(true)]
    public struct NetFolderInfo : INetItemInfo
    {
        private string _fullPath;
        private bool _encryption;
        private FileAttributes _attributes;
        private DateTime _creationTime;
        private bool _isVersioned;
        private bool _hasWritePrivilege;

        /// <summary>
        /// Initializes a new instance of the <see cref="NetFolderInfo"/> struct.
        /// </summary>
        /// <param name="fullPath">The full path.</param>
        /// <param name="attributes">The attributes.</param>
        /// <param name="creationTime">The creation time.</param>
        /// <param name="hasWritePrivilege">Czy użykownik ma uprawnienie zapisu do folderu.</param>
        /// <param name="isVersioned">if set to <c>true</c> [is versioned].</param>
        /// <param name="encryption">if set to <c>true</c> [encryption].</param>
        public NetFolderInfo(string fullPath, FileAttributes attributes, DateTime creationTime, bool hasWritePrivilege, bool isVersioned, bool encryption)
        {
            // A struct constructor must assign every field before it can call instance members.
            // Assigning the default struct first makes the property setters callable.
            this = new NetFolderInfo();
            HasWritePrivilege = hasWritePrivilege;
            IsVersioned = isVersioned;
            CreationTime = creationTime;
            Attributes = attributes;
            Encryption = encryption;
            FullPath = fullPath;
        }

        /// <summary>
        /// Pełna ścieżka do folderu.
        /// </summary>
        /// <value>
        /// The full path.
        /// </value>
        public string FullPath
        {
            get
            {
                return _fullPath;
            }
            private set
            {
                _fullPath = value;
            }
        }

        /// <summary>
        /// Czy folder jest szyfrowany.
        /// </summary>
        /// <value>
        /// <c>true</c> if [encryption]; otherwise, <c>false</c>.
        /// </value>
        public bool Encryption
        {
            get
            {
                return _encryption;
            }
            private set
            {
                _encryption = value;
            }
        }

        /// <summary>
        /// Atrybuty folderu.
        /// </summary>
        /// <value>
        /// The attributes.
        /// </value>
        /// <returns>
        /// Attributes.
        /// </returns>
        public FileAttributes Attributes
        {
            get
            {
                return _attributes;
            }
            private set
            {
                _attributes = value;
            }
        }

        /// <summary>
        /// Data utworzenia folderu.
        /// </summary>
        /// <value>
        /// The creation time.
        /// </value>
        /// <returns>
        /// Creation date.
        /// </returns>
        public DateTime CreationTime
        {
            get
            {
                return _creationTime;
            }
            private set
            {
                _creationTime = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this folder is versioned.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this folder is versioned; otherwise, <c>false</c>.
        /// </value>
        public bool IsVersioned
        {
            get
            {
                return _isVersioned;
            }
            private set
            {
                _isVersioned = value;
            }
        }

        /// <summary>
        /// Czy użytkownik ma uprawnienie zapisu do folderu.
        /// </summary>
        /// <value><c>true</c> jeżeli użytkownik ma uprawnienie zapisu do folderu.</value>
        public bool HasWritePrivilege
        {
            get
            {
                return _hasWritePrivilege;
            }
            private set
            {
                _hasWritePrivilege = value;
            }
        }
    }

    /// <seealso cref="galraRix.Api.INetItemInfo" />
    [Serializable]
    [Guid(BrandingGuids.NetFileInfoStr)]
    [ComVisible(true)]
    public struct NetFileInfo : INetItemInfo
    {
        private string _fullPath;
        private bool _encryption;
        private FileAttributes _attributes;
        private DateTime _creationTime;
        private bool _isVersioned;
        private long _size;
        private bool _isDamaged;
        private DateTime _modificationTime;

        /// <summary>
        /// Initializes a new instance of the <see cref="NetFileInfo"/> struct.
        /// </summary>
        /// <param name="fullPath">The full path.</param>
        /// <param name="attributes">The attributes.</param>
        /// <param name="creationTime">The creation time.</param>
        /// <param name="modificationTime">The modification time.</param>
        /// <param name="isVersioned">if set to <c>true</c> [is versioned].</param>
        /// <param name="size">The size.</param>
        /// <param name="encryption">if set to <c>true</c> [encryption].</param>
        /// <param name="isDamaged">if set to <c>true</c> [is damaged].</param>
        public NetFileInfo(string fullPath, FileAttributes attributes, DateTime creationTime, DateTime modificationTime, bool isVersioned, long size, bool encryption, bool isDamaged)
        {
            // Same reason as in NetFolderInfo: every field is zeroed first, so the private setters
            // below can be used.
            this = new NetFileInfo();
            FullPath = fullPath;
            Encryption = encryption;
            Attributes = attributes;
            CreationTime = creationTime;
            IsVersioned = isVersioned;
            Size = size;
            IsDamaged = isDamaged;
            ModificationTime = modificationTime;
        }

        /// <summary>
        /// Pełna ścieżka do pliku.
        /// </summary>
        /// <value>
        /// The full path.
        /// </value>
        public string FullPath
        {
            get
            {
                return _fullPath;
            }
            private set
            {
                _fullPath = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="NetFileInfo"/> is encryption.
        /// </summary>
        /// <value>
        ///   <c>true</c> if encryption; otherwise, <c>false</c>.
        /// </value>
        public bool Encryption
        {
            get
            {
                return _encryption;
            }
            private set
            {
                _encryption = value;
            }
        }

        /// <summary>
        /// Atrybuty pliku.
        /// </summary>
        /// <value>
        /// The attributes.
        /// </value>
        /// <returns>
        /// Attributes.
        /// </returns>
        public FileAttributes Attributes
        {
            get
            {
                return _attributes;
            }
            private set
            {
                _attributes = value;
            }
        }

        /// <summary>
        /// Data utworzenia pliku.
        /// </summary>
        /// <value>
        /// The creation time.
        /// </value>
        /// <returns>
        /// Creation date.
        /// </returns>
        public DateTime CreationTime
        {
            get
            {
                return _creationTime;
            }
            private set
            {
                _creationTime = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this file is versioned.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this file is versioned; otherwise, <c>false</c>.
        /// </value>
        public bool IsVersioned
        {
            get
            {
                return _isVersioned;
            }
            private set
            {
                _isVersioned = value;
            }
        }

        /// <summary>
        /// Rozmiar pliku w bajtach.
        /// </summary>
        /// <value>
        /// The size.
        /// </value>
        public long Size
        {
            get
            {
                return _size;
            }
            private set
            {
                _size = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this file is damaged.
        /// </summary>
        /// <value>
        ///   <c>true</c> is file if damaged; otherwise, <c>false</c>.
        /// </value>
        public bool IsDamaged
        {
            get
            {
                return _isDamaged;
            }
            private set
            {
                _isDamaged = value;
            }
        }

        /// <summary>
        /// Data modyfikacji pliku.
        /// </summary>
        /// <value>
        /// The modification date.
        /// </value>
        /// <returns>
        /// Data modyfikacji pliku.
        /// </returns>
        public DateTime ModificationTime
        {
            get
            {
                return _modificationTime;
            }
            private set
            {
                _modificationTime = value;
            }
        }
    }

    #endregion

    /// <summary>
    /// Marked Serializable, so instances are copied by value across the remoting channel rather
    /// than referenced.
    /// </summary>
    [Serializable]
    [Guid(BrandingGuids.FileVersionStr)]
    [ComVisible(true)]
    public class FileVersion : IFileVersion
    {
        /// <summary>
        /// All fields are readonly and set only in the constructor, so an instance never changes
        /// after creation.
        /// </summary>
        private readonly long _id;
        private readonly long _size;
        private readonly DateTime _serverCreationDate;
        private readonly DateTime _localModificationDate;
        private readonly bool _isMainVersion;

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public long Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Gets the size.
        /// </summary>
        /// <value>
        /// The size.
        /// </value>
        public long Size
        {
            get { return _size; }
        }

        /// <summary>
        /// Gets the local modification date.
        /// </summary>
        /// <value>
        /// The local modification date.
        /// </value>
        public DateTime LocalModificationDate
        {
            get { return _localModificationDate; }
        }

        /// <summary>
        /// Gets the server creation date.
        /// </summary>
        /// <value>
        /// The server creation date.
        /// </value>
        public DateTime ServerCreationDate
        {
            get { return _serverCreationDate; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is main version.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is main version; otherwise, <c>false</c>.
        /// </value>
        public bool IsMainVersion
        {
            get { return _isMainVersion; }
        }

        /// <summary>
        /// Parameters are not validated. Negative sizes and default dates are stored as given.
        /// </summary>
        public FileVersion(long id, bool isMainVersion, long size, DateTime serverCreationDate, DateTime localModificationDate)
        {
            _id = id;
            _size = size;
            _serverCreationDate = serverCreationDate;
            _localModificationDate = localModificationDate;
            _isMainVersion = isMainVersion;
        }
    }
}
