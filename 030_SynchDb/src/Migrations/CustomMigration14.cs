/*
 * Rewrites every stored remote path into the form given by
 * IBardVisualRemotePath.Wrap(...).FullPath. It covers the RemotePath of each file, directory and
 * root node, and the SynchronizationRoot of each tracked journal. The four loops only change
 * tracked entities in memory; nothing reaches the database until the single save at the end.
 */
using System.Threading.Tasks;
using GarraNia.Paths;
using SynchDb.Models;

namespace SynchDb.Migrations
{
    internal class CustomMigration14 : CustomMigration
    {
        internal CustomMigration14(int migrationNumber, SynchEntitiesDbContext synchEntitiesDbContext) : base(migrationNumber, synchEntitiesDbContext)
        {

        }

        public override Task Execute()
        {
            foreach (IbardFile ibardFile in synchEntitiesDbContext.Files)
            {
                ibardFile.RemotePath = IBardVisualRemotePath.Wrap(ibardFile.RemotePath).FullPath;
            }

            foreach (IbardDirectory ibardDirectory in synchEntitiesDbContext.Directories)
            {
                ibardDirectory.RemotePath = IBardVisualRemotePath.Wrap(ibardDirectory.RemotePath).FullPath;
            }

            foreach (RootNode rootNode in synchEntitiesDbContext.RootNodes)
            {
                rootNode.RemotePath = IBardVisualRemotePath.Wrap(rootNode.RemotePath).FullPath;
            }

            foreach (TrackedUsnjournals trackedUsnJournal in synchEntitiesDbContext.TrackedUSNJournals)
            {
                trackedUsnJournal.SynchronizationRoot = IBardVisualRemotePath.Wrap(trackedUsnJournal.SynchronizationRoot).FullPath;
            }

            // One SaveChanges writes all four sets of edits together. The work is synchronous, so
            // the task returned is already complete.
            synchEntitiesDbContext.SaveChanges();
            return Task.CompletedTask;
        }
    }
}
