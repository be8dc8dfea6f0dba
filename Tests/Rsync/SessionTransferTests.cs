/*
 * Exercises the program's rsync transfer path against FileTransferServerStandIn over TLS. Run
 * builds a real ThrottledRSyncConnector whose rsync address points at that server, together with a
 * RemoteActionsFactory whose streams pass bytes through unchanged. The tests cover an upload that
 * comes back byte for byte through a download, a server error surfacing as its exception with no
 * file left behind, and a download in CreateNew mode that must not overwrite a file already at the
 * target.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using BackupManagement;
using Communication;
using Communication.Communication;
using Communication.PublicApi.Responses;
using Communication.SpringApi.Responses;
using CoreStructure.ApiContracts.ApiRequests.Settings;
using CoreStructure.FunctionalSubsystems.Crypt;
using CoreStructure.FunctionalSubsystems.Crypt.MiddleLayerSubsystems.Crypt;
using CoreStructure.HighLevelLogic.Settings;
using CoreStructure.RemoteCommunication;
using CoreStructure.RemoteCommunication.Rsync;
using Helpers;
using NLog;
using Profiles.Interfaces;
using RsyncCommunication;
using RsyncCommunication.Actions;
using RsyncCommunication.Exceptions;
using Stubs.Rsync;
using Xunit;

namespace Tests.Rsync
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another, never in parallel.
    /// </summary>
    [Collection("stand-in certificate")]
    public class SessionTransferTests
    {
        [Fact]
        public void FileSentThroughAnUploadSession_ComesBackThroughADownloadSession()
        {
            Run((server, connector, actions, folder) =>
            {
                // 150000 bytes from a fixed seed, so every run sends the same content: a
                // 40000-byte zero run followed by 110000 random bytes.
                var content = new byte[150000];
                new Random(5).NextBytes(content);
                Array.Clear(content, 0, 40000);
                var upload = actions.CreateAddRegularFileRemoteAction(1, "report.bin", DateTime.UtcNow, 0, false, "application/octet-stream",
                    new MemoryStream(content), new RemoteFileDescription(EncryptionType.NoEncryption, true, false));
                // The upload session is disposed before the download session opens.
                using (var session = connector.CreateIBardUploadRSyncSession())
                    session.PerformAction(upload);

                var target = Path.Combine(folder, "report.bin");
                using (var session = connector.CreateIBardDownloadRSyncSession())
                    session.PerformAction(actions.CreateUpdateAction(upload.Id, target, target + ".tmp", DateTime.MinValue));

                // Both the server's stored copy and the downloaded file must equal the original
                // bytes.
                Assert.Equal(content, server.StoredFile(upload.Id));
                Assert.Equal(content, File.ReadAllBytes(target));
            });
        }

        [Fact]
        public void ServerErrorCode_SurfacesAsItsException_AndNoFileIsLeft()
        {
            Run((server, connector, actions, folder) =>
            {
                var target = Path.Combine(folder, "missing.bin");
                // The download asks for file id 404, and the test expects
                // FileNotFoundOnStorageException.
                using (var session = connector.CreateIBardDownloadRSyncSession())
                    Assert.Throws<FileNotFoundOnStorageException>(() => session.PerformAction(actions.CreateUpdateAction(404, target, target + ".tmp", DateTime.MinValue)));

                // The folder must be empty afterwards: neither the target nor its .tmp file
                // remains.
                Assert.Empty(Directory.GetFiles(folder));
            });
        }

        [Fact]
        public void DownloadThatMustNotOverwrite_LeavesTheFileAlreadyAtTheTarget()
        {
            var target = Path.GetTempFileName();
            File.WriteAllText(target, "user data");
            var wire = new MemoryStream();
            // The stream holds a single number package, and it is rewound so that DownloadFile
            // reads it from the start.
            new RSyncLib.PackageOrientedStream(wire).SendPackage(new RSyncLib.DataPackages.NumberValuePackage(3));
            wire.Position = 0;
            // DownloadRemoteAction is not public, so it is created and invoked through reflection
            // with CreateNew as its open mode.
            var type = typeof(RemoteActionsFactory).Assembly.GetType("RsyncCommunication.Actions.Download.DownloadRemoteAction");
            var action = Activator.CreateInstance(type, new UserContextDouble(), 7L, target, DownloadActionFileOpenMode.CreateNew,
                EncryptionType.NoEncryption, null, LogManager.CreateNullLogger());
            var download = type.GetMethod("DownloadFile", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

            // Reflection wraps whatever DownloadFile throws in TargetInvocationException, so the
            // IOException is checked as the inner exception.
            var error = Assert.Throws<System.Reflection.TargetInvocationException>(() => download.Invoke(action, new object[] { new RSyncLib.PackageOrientedStream(wire) }));
            Assert.IsType<IOException>(error.InnerException);
            // The file's earlier content is untouched; the temp file is deleted only if the
            // assertions pass.
            Assert.Equal("user data", File.ReadAllText(target));
            File.Delete(target);
        }

        /// <summary>
        /// The program's own connector and actions factory, with the rsync address of the servers
        /// addressing set to the stand-in.
        /// </summary>
        static void Run(Action<FileTransferServerStandIn, IRSyncConnector, RemoteActionsFactory, string> test) =>
            Run((server, connector, actions, folder, context) => test(server, connector, actions, folder));

        /// <summary>
        /// Creates a fresh temp folder, makes sure the certificate authority is trusted, and starts
        /// the server from standin.pfx. The server is disposed by the using block before the
        /// finally deletes the folder, and the folder is deleted even when the test throws.
        /// </summary>
        internal static void Run(Action<FileTransferServerStandIn, IRSyncConnector, RemoteActionsFactory, string, ILoggedUserContext> test)
        {
            var folder = Path.Combine(Path.GetTempPath(), "rsync-session-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            TrustStandInCertificateAuthority();
            try
            {
                using (var server = new FileTransferServerStandIn(new X509Certificate2(Data("standin.pfx"), "standin")))
                {
                    var addressing = new LoggedServersAddressing(LogManager.CreateNullLogger());
                    addressing.ConfigureLoggedAddresses(Addresses(server.Address));
                    // Transfer logs go under the test folder, so deleting the folder removes them
                    // too.
                    var context = new UserContextDouble { UserTransferLogsDir = Path.Combine(folder, "logs"), ProfileDirPath = null };
                    IRSyncConnector connector = null;
                    // connector is declared first so the Lazy's lambda captures the variable; when
                    // the lambda runs later, it sees the assigned connector.
                    connector = new ThrottledRSyncConnector(context, addressing, new Tests.Managers.Session(), new DeviceInformation(),
                        new Lazy<IInternetConnectionChronServant>(() => new RsyncConnectionChecker(connector)), new NoLimits(), LogManager.CreateNullLogger());
                    // The factory is built with the package compression feature switched on.
                    test(server, connector, new RemoteActionsFactory(context, new PlainStreams(), new AuthServices.PackageCompressionFeature(true)), folder, context);
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// CallerFilePath is filled in at compile time, so data files are read from beside this
        /// source file.
        /// </summary>
        static string Data(string name, [CallerFilePath] string here = "") => Path.Combine(Path.GetDirectoryName(here), name);

        /// <summary>
        /// Mono checks server certificates against the hashed folder of its user store. The stand-in's
        /// authority is put there once and left, as test runs in other processes read it at the same
        /// time; it is written beside and renamed into place, so no run reads it half written.
        /// </summary>
        static void TrustStandInCertificateAuthority()
        {
            var trust = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ".mono", "new-certs", "Trust");
            Directory.CreateDirectory(trust);
            var trusted = Path.Combine(trust, "7af8d522.0");
            // If the file is already present, nothing is written.
            if (File.Exists(trusted)) return;
            var written = trusted + "." + Guid.NewGuid().ToString("N");
            File.Copy(Data("standin-ca.crt"), written);
            // An IOException here means another run moved its copy into place first; that file
            // stays, and only this run's copy is removed.
            try { File.Move(written, trusted); }
            catch (IOException) { File.Delete(written); }
        }

        static LoggedServiceAddresses Addresses(string rsync)
        {
            var parts = rsync.Split(':');
            var none = new List<LoggedServiceAddress>();
            // Only the rsync list has an entry; every other service gets the same empty list.
            return new LoggedServiceAddresses
            {
                Rsync = new List<LoggedServiceAddress> { new LoggedServiceAddress { Proto = "", Host = parts[0], Port = parts[1], Uri = "" } },
                Csm = none, Profile = none, Sws = none, Ws = none, SSO = none, SSOApps = none, Es = none, Au = none,
                PublicApi = none, Downloader = none, Uploader = none, Events = none
            };
        }

        class PlainStreams : IStreamDecoratorProviderFactory
        {
            /// <summary>
            /// Both overloads return an identity provider, so data passes through without any
            /// encryption or decoding.
            /// </summary>
            public StreamDecoratorProvider GetProvider(EncryptionType type) => new IdentityStreamDecoratorProvider();
            public StreamDecoratorProvider GetProvider(RemoteFileDescription description) => new IdentityStreamDecoratorProvider();
        }

        /// <summary>
        /// Reports no limits in either direction and never raises TransferLimitChanged.
        /// </summary>
        class NoLimits : ITransferLimitSettings
        {
            public event EventHandler<EventArgs> TransferLimitChanged { add { } remove { } }
            public void SetDownloadLimit(int limit) { }
            public void SetUploadLimit(int limit) { }
            public LimitInfoRequest GetAllLimitInfo() => null;
            public bool IsDownloadLimitSet() => false;
            public bool IsUploadLimitSet() => false;
            public int GetDownloadLimit() => 0;
            public int GetUploadLimit() => 0;
        }

        class DeviceInformation : ISystemInformation
        {
            /// <summary>
            /// Every call returns new system information whose only set field is the fixed device
            /// id "device".
            /// </summary>
            public GetSystemInformation.SystemInformation GetInfo() => new GetSystemInformation.SystemInformation { DeviceId = "device" };
        }
    }
}
