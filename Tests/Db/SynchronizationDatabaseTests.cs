/*
 * Stores a root folder and two entries below it in the synchronization database, then checks the
 * lookups: the root listing, finding the root above a file, listing everything below the root, and
 * existence checks before and after a delete. The database and its options come from the
 * LocalDatabase container once RegisterSynchDatComponents has added the synch.dat components.
 */
using System;
using System.Linq;
using BaseStructures;
using CoreStructure;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.RemoteCommunication;
using DependencyInjectionConfiguration.UserContextDI.FunctionalityExtensions;
using GarraNia.Paths;
using GarraNia.Paths.LocalPaths;
using Helpers;
using Tests.Sync;
using Unity;
using Xunit;

namespace Tests.Db
{
    // The synchronization database over the local database, as the user context registers it.
    public class SynchronizationDatabaseTests : IDisposable
    {
        private readonly LocalDatabase _db = new LocalDatabase();

        public void Dispose() => _db.Dispose();

        [Fact]
        public void ARootAndTheFilesAndFoldersBelowItAreStoredFoundAndRemoved()
        {
            // The file must exist at the newest version before any component reads it.
            _db.Migrate(new LocalDatabase.CountingScheduleMigrator()).GetAwaiter().GetResult();
            var container = _db.Container();
            container.RegisterSynchDatComponents(container.Resolve<ILoggedUserContext>());
            var database = container.Resolve<ISynchronizationDatabase>();
            // One options object is created and passed to every call below.
            var options = container.Resolve<IDbOptionsProvider>().CreateOptions();
            // The root's file info is set up to report its Status as a local directory.
            var directory = new Fake<IFSInfo>().On("get_Status", a => LocalElementStatus.LocalDirectory).Object;

            var docs = new MountedLocalPath("/data/docs");
            // Only the root is given a remote path; the non-root entries are found under it by
            // their local paths alone.
            database.AddToSynchronizationAsRoot(docs, IBardVisualRemotePath.Wrap("IBARD://docs"), directory, new RemoteFileDescription(false, true, false), false, LastTransferStatus.Initial,
                DateTime.UtcNow, null, null, null, false, null, null, new RootNodeExtraCreationParameters(null), options);
            database.AddToSynchronizationAsNonRoot(new MountedLocalPath("/data/docs/reports"), LocalElementStatus.LocalDirectory, LastTransferStatus.Initial, DateTime.UtcNow, null, options);
            database.AddToSynchronizationAsNonRoot(new MountedLocalPath("/data/docs/reports/q1.xlsx"), LocalElementStatus.LocalFile, LastTransferStatus.ModifiedLocally, DateTime.UtcNow, null, options);

            Assert.Equal(docs.FullPath, Assert.Single(database.GetRootElements(options)).LocalPath.FullPath);
            Assert.Equal(docs.FullPath, database.FindParentRootNode(new MountedLocalPath("/data/docs/reports/q1.xlsx"), options).LocalPath.FullPath);
            // The root itself is among the elements below it; names are sorted before comparing,
            // so the order returned is not checked.
            Assert.Equal(new[] { "docs", "q1.xlsx", "reports" }, database.GetAllElementsBelow(docs, options).Select(e => e.LocalPath.GetFileName()).OrderBy(n => n));
            Assert.True(database.FileExistsInDatabase(new MountedLocalPath("/data/docs/reports/q1.xlsx"), options));

            database.DeleteElement(new MountedLocalPath("/data/docs/reports/q1.xlsx"), options);
            Assert.False(database.FileExistsInDatabase(new MountedLocalPath("/data/docs/reports/q1.xlsx"), options));
            // Deleting the file leaves its parent folder in the database.
            Assert.True(database.FolderExistsInDatabase(new MountedLocalPath("/data/docs/reports"), options));
        }
    }
}
