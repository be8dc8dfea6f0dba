/*
 * Runs the folder-listing service against a temp folder that holds two subfolders and one text
 * file, with the backup database faked by method name. The fake treats a path ending in photos as
 * a backed-up folder and one ending in music as holding backed-up files, and answers false to
 * every other call. The tests check the ordering and lock flags for a real folder, and check that
 * listing with an empty path returns drives, none of them locked.
 */
using System;
using System.IO;
using System.Linq;
using CoreStructure;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.SystemManagers.ApiRequests;
using HighLevel.Managers.SystemServices;
using NLog;
using Tests.Sync;
using Xunit;

namespace Tests.Managers
{
    /// <summary>The folder picker lists a folder's children and marks what is already under backup.</summary>
    public class DirectoriesServiceTests : IDisposable
    {
        /// <summary>
        /// Unique for each instance; Dispose removes it with everything inside.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "picker-" + Guid.NewGuid().ToString("N"));

        public DirectoriesServiceTests()
        {
            Directory.CreateDirectory(Path.Combine(_folder, "photos"));
            Directory.CreateDirectory(Path.Combine(_folder, "music"));
            File.WriteAllText(Path.Combine(_folder, "notes.txt"), "notes");
        }

        public void Dispose() => Directory.Delete(_folder, true);

        [Fact]
        public void FilesComeBeforeFolders_AFolderUnderBackupIsLocked_AndOneHoldingBackedUpFilesSaysSo()
        {
            // The handler receives the called member's name and its arguments; args[0] is the path
            // being asked about.
            var backups = new Fake<ISynchronizationDatabase>((method, args) =>
                method == "FolderExistsInDatabase" ? ((string)args[0]).EndsWith("photos")
                : method == "PathContainsFile" ? ((string)args[0]).EndsWith("music")
                : (object)false);
            var service = new DirectoriesService(LogManager.CreateNullLogger(), new UserContextDouble(), backups.Object,
                new Fake<IDbOptionsProvider>().Object, new Fake<ISourceAccessManager>().Object);

            // IncludeDetails is set so that the lock flags are filled in.
            var children = service.GetDirectoryChildren(new DirectoryChildrenRequest { Path = _folder, IncludeDetails = true });

            // The only file comes first, ahead of both folders.
            Assert.Equal("notes.txt", children[0].Name);
            Assert.False(children[0].Folder);
            Assert.Equal(false, children[0].IsLocked);
            var photos = children.Single(child => child.Name == "photos");
            var music = children.Single(child => child.Name == "music");
            // photos is in the database itself, so it is locked; music only contains backed-up
            // files, so it stays unlocked but reports locked descendants.
            Assert.Equal(true, photos.IsLocked);
            Assert.Equal(false, music.IsLocked);
            Assert.Equal(true, music.HasLockedDescendants);
        }

        [Fact]
        public void DrivesThatNoBackupHoldsAreNotLocked()
        {
            var backups = new Fake<ISynchronizationDatabase>((method, args) => (object)false);
            var service = new DirectoriesService(LogManager.CreateNullLogger(), new UserContextDouble(), backups.Object,
                new Fake<IDbOptionsProvider>().Object, new Fake<ISourceAccessManager>().Object);

            // An empty path asks for the machine's drives instead of a folder's children; because
            // the database answers false to every call, none of them may be locked.
            var drives = service.GetDirectoryChildren(new DirectoryChildrenRequest { Path = "", IncludeDetails = true });

            Assert.NotEmpty(drives);
            Assert.All(drives, drive => Assert.Equal(false, drive.IsLocked));
        }
    }
}
