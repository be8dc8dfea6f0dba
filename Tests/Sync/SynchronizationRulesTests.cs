using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BaseStructures;
using Communication.BackupTasks;
using Communication.BackupTasks.Models;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.HighLevel.BGSynchronizationManagement.Enums;
using GarraNia.Paths;
using GarraNia.Paths.LocalPaths;
using NLog;
using Synchronization.ObserversCommon.Helpers;
using Synchronization.Services.Validators;
using Xunit;

namespace Tests.Sync
{
    public class SynchronizationRulesTests
    {
        private static IBardLocalPath P(string name) => new MountedLocalPath("/data/" + name);

        // The observers' changes tree is internal to the library: made as the observers make it.
        private static IQuickFSTree NewTree() =>
            (IQuickFSTree)Activator.CreateInstance(typeof(ChangesTreeSifter).Assembly.GetType("UsnJorunalReader.Exceptions.QuickFSTree"));

        [Fact]
        public void AChangeAlreadyPending_CancelsOrAbsorbsTheSamePathsNewChange()
        {
            // The observers record changes under their own names (AddFile, RemoveFile, UpdateFile);
            // the sifter reads them as Create, Delete and Update.
            var pending = NewTree();
            pending.AddRootedPath(P("new.txt"), QuickTreeAction.AddFile);
            pending.AddRootedPath(P("doc.txt"), QuickTreeAction.ModifyTimestampAndSize);
            pending.AddRootedPath(P("old.txt"), QuickTreeAction.UpdateFile);
            var added = NewTree();
            added.AddRootedPath(P("new.txt"), QuickTreeAction.RemoveFile);
            added.AddRootedPath(P("doc.txt"), QuickTreeAction.Modify);
            added.AddRootedPath(P("old.txt"), QuickTreeAction.RemoveFile);
            added.AddRootedPath(P("x" + IBardLocalPath.TemporaryFileExtension), QuickTreeAction.AddFile);

            ChangesTreeSifter.SiftChangesTree(added, pending);

            Assert.Equal(QuickTreeAction.Nothing, added.Find(P("new.txt")).QuickAction);
            Assert.Equal(QuickTreeAction.Nothing, added.Find(P("doc.txt")).QuickAction);
            Assert.Equal(QuickTreeAction.Nothing, added.Find(P("x" + IBardLocalPath.TemporaryFileExtension)).QuickAction);
            Assert.Equal(QuickTreeAction.Delete, added.Find(P("old.txt")).QuickAction);
            Assert.True(added.HasAtLeast(1));
            Assert.False(added.HasAtLeast(2));
        }

        private static ISynchronizedFile File(string name, long? id, LastTransferStatus status) =>
            new Fake<ISynchronizedFile>((m, a) => m == "get_LocalPath" ? P(name) : m == "get_DatabaseId" ? id
                : m == "get_LastTransferStatus" ? (object)status : null).Object;

        [Fact]
        public async Task BackupVerification_FlagsTheFilesTheServerMisses_AndDropsLocalOnesItNeverSaw()
        {
            var files = new List<ISynchronizedFile>
            {
                File("a.txt", 1, LastTransferStatus.Synchronized),
                File("b.txt", 2, LastTransferStatus.WaitingToUpload),
                File("c.txt", null, LastTransferStatus.WaitingToUpload),
            };
            var db = new Fake<ISynchronizationDatabase>((m, a) => m == "GetAllFilesBelow" ? files : null);
            var client = new Fake<IBackupTasksClient>((m, a) =>
                Task.FromResult(new VerifyBackupFilesResponse { MissingFileIds = new List<long> { 2 } }));
            var root = new Fake<ISynchronizationRoot>((m, a) => m == "get_LocalPath" ? new MountedLocalPath("/data") : null);
            var backupId = Guid.NewGuid();

            await new BackupVerificationService(db.Object, client.Object, LogManager.CreateNullLogger())
                .VerifyBackupFiles(backupId, root.Object);

            var sent = client.CallsOf("VerifyBackupFiles").Single();
            Assert.Equal(backupId, sent[0]);
            Assert.Equal(new long[] { 1, 2 }, (List<long>)sent[1]);
            Assert.Equal(P("c.txt"), db.CallsOf("DeleteElement").Single()[0]);
            var update = db.CallsOf("UpdateTransferStatus").Single();
            Assert.Equal(P("b.txt"), update[0]);
            Assert.Equal(LastTransferStatus.WaitingToUpload | LastTransferStatus.MissingOnBackupServer, update[1]);
            Assert.Equal(true, db.CallsOf("UpdateActiveSyncFlag").Single()[1]);
        }
    }
}
