/*
 * Runs UpdateDownloader end to end against packages served from temp files. A zip update is
 * extracted into a version folder in the installation folder and recorded in version.config. A zip
 * entry that climbs out of that folder is refused, an unsigned installer is removed without being
 * run, and a failed download raises no UpdateDownloaded event. The constructor writes a
 * version.config at 1.0.0 for each test, and Dispose removes it along with the version folders, so
 * the collection runs these tests one at a time.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Threading;
using NLog;
using UpdateDownloader;
using UpdateDownloader.RegistryManagement;
using Versions;
using Xunit;

namespace Tests.Updates
{
    /// <summary>The installation folder is shared, and the downloads run alone.</summary>
    [CollectionDefinition("installation folder", DisableParallelization = true)]
    public class InstallationFolderCollection
    {
    }

    /// <summary>
    /// The downloader works in the installation folder two levels above the program (here the
    /// tests' bin folder), as the installed agent does.
    /// </summary>
    [Collection("installation folder")]
    public class UpdateDownloaderTests : IDisposable
    {
        /// <summary>
        /// Two levels up from the test binaries, resolved to an absolute path; for example, a base
        /// directory of a/b/c/ gives a/.
        /// </summary>
        private readonly string _root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", ".."));
        private readonly ILogger _logger = LogManager.GetLogger("tests");

        public UpdateDownloaderTests()
        {
            // Every test starts from a version.config that records 1.0.0 in the installation
            // folder.
            VersionConfig.Create("1.0.0", Path.Combine(_root, "version.config"));
        }

        public void Dispose()
        {
            // Only 1.0.1 and 1.0.2 are used by these tests, and a folder left by either is removed
            // with its contents so that the next test starts without it.
            File.Delete(Path.Combine(_root, "version.config"));
            foreach (var leftover in new[] { "1.0.1", "1.0.2" })
                if (Directory.Exists(Path.Combine(_root, leftover)))
                    Directory.Delete(Path.Combine(_root, leftover), true);
        }

        [Fact]
        public void AZipUpdateIsDownloadedExtractedAndRecordedAsTheNewVersion()
        {
            // The entry's path begins with the version, so extraction into the installation folder
            // puts it under 1.0.1/Agent.
            var package = Zip(("1.0.1/Agent/marker.txt", "new agent"));
            EventArgument downloaded = null;

            using (var server = new PackageSource(package))
            {
                var downloader = new UpdateDownloader.UpdateDownloader(new RegistryUpdater("Tests", _logger), "IBARDService", _logger);
                downloader.UpdateDownloaded += (s, e) => downloaded = e;
                // The call finishes the download and extraction before it returns, because the
                // package file is deleted as soon as the using block ends.
                downloader.DownloadAndPrepareUpdate(Response("1.0.1", false, server.Url), CancellationToken.None);
            }

            Assert.Equal("new agent", File.ReadAllText(Path.Combine(_root, "1.0.1", "Agent", "marker.txt")));
            Assert.Equal("1.0.1", VersionConfig.GetConfig(_root).NewVersionInfo.NewVersionNumber);
            // The downloaded archive, saved as Update.zip in the installation folder, must be gone
            // after extraction.
            Assert.False(File.Exists(Path.Combine(_root, "Update.zip")));
            Assert.NotNull(downloaded);
            Assert.False(downloaded.IsInstaller);
        }

        [Fact]
        public void AZipEntryPointingOutsideTheInstallationIsRefused()
        {
            // The place the entry would land if its ../ were followed: the folder above the
            // installation folder.
            var escaped = Path.GetFullPath(Path.Combine(_root, "..", "escaped-update.txt"));
            var package = Zip(("../escaped-update.txt", "outside"));

            using (var server = new PackageSource(package))
            {
                var downloader = new UpdateDownloader.UpdateDownloader(new RegistryUpdater("Tests", _logger), "IBARDService", _logger);
                downloader.DownloadAndPrepareUpdate(Response("1.0.2", false, server.Url), CancellationToken.None);
            }

            Assert.False(File.Exists(escaped));
            // A refused package leaves no new version recorded in version.config.
            Assert.Null(VersionConfig.GetConfig(_root).NewVersionInfo);
        }

        [Fact]
        public void AnInstallerWithoutTheProductsSignatureIsDeletedUnrun()
        {
            // Only the two-byte MZ header of a Windows executable, with no signature at all.
            using (var server = new PackageSource(new byte[] { (byte)'M', (byte)'Z', 0, 0 }))
            {
                var downloader = new UpdateDownloader.UpdateDownloader(new RegistryUpdater("Tests", _logger), "IBARDService", _logger);
                EventArgument downloaded = null;
                downloader.UpdateDownloaded += (s, e) => downloaded = e;
                downloader.DownloadAndPrepareUpdate(Response("1.0.2", true, server.Url), CancellationToken.None);

                // The event still fires for the installer that was never run, and it reports exit
                // code 0.
                Assert.Equal(0, downloaded.InstallerExitCode);
            }

            // The installer, saved as Update.exe in the installation folder, has been deleted.
            Assert.False(File.Exists(Path.Combine(_root, "Update.exe")));
        }

        [Fact]
        public void AFailedDownloadIsNotReportedAsDownloaded()
        {
            var missing = new Uri(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).AbsoluteUri;
            var downloader = new UpdateDownloader.UpdateDownloader(new RegistryUpdater("Tests", _logger), "IBARDService", _logger);
            EventArgument downloaded = null;
            downloader.UpdateDownloaded += (s, e) => downloaded = e;

            // The failure comes out of the call as an exception of any type, and the event is
            // never raised.
            Assert.ThrowsAny<Exception>(() => downloader.DownloadAndPrepareUpdate(Response("1.0.2", false, missing), CancellationToken.None));
            Assert.Null(downloaded);
        }

        /// <summary>
        /// Builds a supported update response offering one file at url; installer chooses between
        /// an installer package and a zip package.
        /// </summary>
        private static CheckUpdateResponse Response(string version, bool installer, string url) => new CheckUpdateResponse
        {
            IsSupported = true,
            Update = new Update { Version = version, IsInstaller = installer, Files = new[] { url } }
        };

        /// <summary>
        /// Builds an in-memory zip of text entries written with StreamWriter's default UTF-8, each
        /// named by its path inside the archive.
        /// </summary>
        private static byte[] Zip(params (string Name, string Text)[] entries)
        {
            using (var stream = new MemoryStream())
            {
                // The archive is disposed before ToArray so that its central directory is written;
                // leaveOpen leaves the MemoryStream to its own using.
                using (var archive = new ZipArchive(stream, ZipArchiveMode.Create, true))
                    foreach (var (name, text) in entries)
                        using (var writer = new StreamWriter(archive.CreateEntry(name).Open()))
                            writer.Write(text);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Publishes one package where the downloader fetches it: a file:// address, which the
        /// downloader's WebClient reads like an http one. (An http listener in this process stops
        /// answering Mono's WebClient once the SQL Server client library is loaded by other tests.)
        /// </summary>
        private sealed class PackageSource : IDisposable
        {
            /// <summary>
            /// A random file name in the temp folder for each package, deleted again by Dispose.
            /// </summary>
            private readonly string _path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

            public PackageSource(byte[] package)
            {
                File.WriteAllBytes(_path, package);
            }

            public string Url => new Uri(_path).AbsoluteUri;

            public void Dispose() => File.Delete(_path);
        }
    }
}
