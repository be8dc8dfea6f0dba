using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using UpdateDownloader;
using UpdateDownloader.RegistryManagement;
using Versions;
using Xunit;

namespace Tests.Updates
{
    /// <summary>
    /// The downloader works in the installation folder two levels above the program (here the
    /// tests' bin folder), as the installed agent does; the update server is a loopback listener.
    /// </summary>
    [Collection("installation folder")]
    public class UpdateDownloaderTests : IDisposable
    {
        private readonly string _root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", ".."));
        private readonly ILogger _logger = LogManager.GetLogger("tests");

        public UpdateDownloaderTests()
        {
            VersionConfig.Create("1.0.0", Path.Combine(_root, "version.config"));
        }

        public void Dispose()
        {
            File.Delete(Path.Combine(_root, "version.config"));
            foreach (var leftover in new[] { "1.0.1", "1.0.2" })
                if (Directory.Exists(Path.Combine(_root, leftover)))
                    Directory.Delete(Path.Combine(_root, leftover), true);
        }

        [Fact]
        public void AZipUpdateIsDownloadedExtractedAndRecordedAsTheNewVersion()
        {
            var package = Zip(("1.0.1/Agent/marker.txt", "new agent"));
            EventArgument downloaded = null;

            using (var server = new PackageServer(package))
            {
                var downloader = new UpdateDownloader.UpdateDownloader(new RegistryUpdater("Tests", _logger), "IBARDService", _logger);
                downloader.UpdateDownloaded += (s, e) => downloaded = e;
                downloader.DownloadAndPrepareUpdate(Response("1.0.1", false, server.Url), CancellationToken.None);
            }

            Assert.Equal("new agent", File.ReadAllText(Path.Combine(_root, "1.0.1", "Agent", "marker.txt")));
            Assert.Equal("1.0.1", VersionConfig.GetConfig(_root).NewVersionInfo.NewVersionNumber);
            Assert.False(File.Exists(Path.Combine(_root, "Update.zip")));
            Assert.NotNull(downloaded);
            Assert.False(downloaded.IsInstaller);
        }

        [Fact]
        public void AZipEntryPointingOutsideTheInstallationIsRefused()
        {
            var escaped = Path.GetFullPath(Path.Combine(_root, "..", "escaped-update.txt"));
            var package = Zip(("../escaped-update.txt", "outside"));

            using (var server = new PackageServer(package))
            {
                var downloader = new UpdateDownloader.UpdateDownloader(new RegistryUpdater("Tests", _logger), "IBARDService", _logger);
                downloader.DownloadAndPrepareUpdate(Response("1.0.2", false, server.Url), CancellationToken.None);
            }

            Assert.False(File.Exists(escaped));
            Assert.Null(VersionConfig.GetConfig(_root).NewVersionInfo);
        }

        [Fact]
        public void AnInstallerWithoutTheProductsSignatureIsDeletedUnrun()
        {
            using (var server = new PackageServer(new byte[] { (byte)'M', (byte)'Z', 0, 0 }))
            {
                var downloader = new UpdateDownloader.UpdateDownloader(new RegistryUpdater("Tests", _logger), "IBARDService", _logger);
                EventArgument downloaded = null;
                downloader.UpdateDownloaded += (s, e) => downloaded = e;
                downloader.DownloadAndPrepareUpdate(Response("1.0.2", true, server.Url), CancellationToken.None);

                Assert.Equal(1, server.Requests);
                Assert.Equal(0, downloaded.InstallerExitCode);
            }

            Assert.False(File.Exists(Path.Combine(_root, "Update.exe")));
        }

        private static CheckUpdateResponse Response(string version, bool installer, string url) => new CheckUpdateResponse
        {
            IsSupported = true,
            Update = new Update { Version = version, IsInstaller = installer, Files = new[] { url } }
        };

        private static byte[] Zip(params (string Name, string Text)[] entries)
        {
            using (var stream = new MemoryStream())
            {
                using (var archive = new ZipArchive(stream, ZipArchiveMode.Create, true))
                    foreach (var (name, text) in entries)
                        using (var writer = new StreamWriter(archive.CreateEntry(name).Open()))
                            writer.Write(text);
                return stream.ToArray();
            }
        }

        /// <summary>Serves one package on loopback, as the update server hands out its files.</summary>
        private sealed class PackageServer : IDisposable
        {
            private readonly HttpListener _listener = new HttpListener();
            private readonly byte[] _package;
            public int Requests;

            public PackageServer(byte[] package)
            {
                _package = package;
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                var port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                Url = $"http://127.0.0.1:{port}/package";
                _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
                _listener.Start();
                Task.Run(() =>
                {
                    while (_listener.IsListening)
                    {
                        try
                        {
                            var context = _listener.GetContext();
                            Interlocked.Increment(ref Requests);
                            context.Response.OutputStream.Write(_package, 0, _package.Length);
                            context.Response.Close();
                        }
                        catch (Exception) { return; }
                    }
                });
            }

            public string Url { get; }

            public void Dispose() => _listener.Close();
        }
    }
}
