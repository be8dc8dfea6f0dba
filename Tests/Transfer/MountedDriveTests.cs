/*
 * Exercises source connections against real endpoints. The first test builds a fresh folder in the
 * temp directory and walks a MountedDriveConnection through status, listing, emptiness, reading,
 * moving and deleting. Each step relies on what the earlier ones left on disk. The second test
 * aims an FTPSourceConnection at a loopback port with nothing listening, and expects a
 * SourceAccessException rather than a NotExisting status.
 */
using System;
using System.IO;
using System.Linq;
using BackupManagement.SourceAccess;
using BackupManagement.SourceAccess.Exceptions;
using BackupManagement.SourceAccess.FTPConnection;
using BackupManagement.SourceAccess.MountedDriveConnection;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.CredentialsStore;
using GarraNia.Paths;
using NLog;
using Xunit;

namespace Tests.Transfer
{
    public class MountedDriveTests
    {
        [Fact]
        public void ALocalFolder_IsListedReadMovedAndDeletedThroughItsSourceConnection()
        {
            // A random folder name keeps each run apart from leftovers of earlier runs.
            var root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // The single "empty" subfolder is why GetDirectories yields exactly one entry and why
            // IsEmpty is true for it.
            Directory.CreateDirectory(Path.Combine(root, "empty"));
            // Nine ASCII characters written as UTF-8 give the 9-byte Length checked in the listing
            // below.
            File.WriteAllText(Path.Combine(root, "a.txt"), "backup me");
            var logger = LogManager.GetLogger("tests");
            IBardLocalPath folder = IBardLocalPath.Wrap(root, logger), file = folder.Combine("a.txt");

            using (ISourceConnection connection = new MountedDriveConnection(null, new FileSystemInfoCache(), logger, null, null))
            {
                Assert.Equal(LocalElementStatus.LocalDirectory, connection.GetStatus(folder));
                Assert.Equal(LocalElementStatus.NotExisting, connection.GetStatus(folder.Combine("missing")));
                var listed = connection.GetFiles(folder).Single();
                Assert.Equal(("a.txt", 9L, LocalElementStatus.LocalFile), (listed.Name, listed.Length, listed.Status));
                Assert.True(connection.IsEmpty(connection.GetDirectories(folder).Single().LocalPath));
                // The folder holds a.txt and the "empty" subfolder, so it is not empty.
                Assert.False(connection.IsEmpty(folder));

                using (var reader = new StreamReader(connection.GetFileStream(file, VssUsageMode.IfNeeded, Guid.NewGuid(), null, null).FileStream))
                    Assert.Equal("backup me", reader.ReadToEnd());

                var moved = folder.Combine("b.txt");
                // After the move only b.txt remains, so the old path must no longer exist.
                connection.Move(file, moved);
                Assert.False(connection.Exists(file));
                // Deleting the folder removes b.txt and the empty subfolder along with it, which
                // the check on root confirms; it also cleans up the temp directory.
                connection.Delete(folder);
                Assert.False(Directory.Exists(root));
            }
        }

        [Fact]
        public void AnFtpSourceThatCannotBeReached_IsReportedAsAnErrorNotAsMissing()
        {
            // Binding to port 0 lets the system pick a free port; stopping the listener right away
            // leaves that port with nothing listening, so the FTP connection is refused.
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            var port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var logger = LogManager.GetLogger("tests");
            var file = IBardLocalPath.Wrap("ftp://127.0.0.1/share/a.txt", logger);

            using (var connection = new FTPSourceConnection(new UserContextDouble(), file.GetParent(), new OrdinaryCredentials("user", "secret"), port, logger))
                Assert.ThrowsAny<SourceAccessException>(() => connection.GetStatus(file));
        }
    }
}
