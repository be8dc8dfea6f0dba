/*
 * Moves two-way root nodes, and the files and folders under them, to a local Sync folder derived
 * from the database path. It saves once, after every root has been handled.
 */
using BrandingValues;
using System.Linq;
using System.Threading.Tasks;

namespace SynchDb.Migrations
{
    internal class CustomMigration19 : CustomMigration
    {
        protected readonly string _pathToDatabase;

        internal CustomMigration19(int migrationNumber, SynchEntitiesDbContext synchEntitiesDbContext, string pathToDatabase) : base(migrationNumber, synchEntitiesDbContext)
        {
            this._pathToDatabase = pathToDatabase;
        }

        public override Task Execute()
        {
            // The lock on the shared context is held across every edit and the final save.
            lock (synchEntitiesDbContext)
            {
                foreach (var twoWayRootNodes in synchEntitiesDbContext.RootNodes.Where(n => n.TwoWaySync))
                {
                    // Example: with a database at C:\a\b\c\d\Profiles\x\synch.db, splitting on
                    // backslashes and keeping six parts gives C:\a\b\c\d\Profiles. The Replace
                    // below then turns that into C:\a\b\c\d\Sync.
                    string pathOfProfiles = string.Join("\\", _pathToDatabase.Split('\\').Take(6));
                    string pathOfSynch = pathOfProfiles.Replace("Profiles", "Sync");
                    string oldSyncPath = twoWayRootNodes.LocalPath;
                    string oldSyncPrefix = oldSyncPath.TrimEnd('\\') + "\\";
                    // Matching either the root itself or the root plus a trailing backslash keeps
                    // a sibling such as C:\r2 from being caught by root C:\r.
                    foreach (var ibardFile in synchEntitiesDbContext.Files.Where(f => f.LocalPath == oldSyncPath || f.LocalPath.StartsWith(oldSyncPrefix)))
                    {
                        ibardFile.LocalPath = ibardFile.LocalPath.Replace(oldSyncPath, pathOfSynch);
                    }

                    foreach (var ibardFolder in synchEntitiesDbContext.Directories.Where(f => f.LocalPath == oldSyncPath || f.LocalPath.StartsWith(oldSyncPrefix)))
                    {
                        ibardFolder.LocalPath = ibardFolder.LocalPath.Replace(oldSyncPath, pathOfSynch);
                    }

                    twoWayRootNodes.LocalPath = pathOfSynch;
                }

                synchEntitiesDbContext.SaveChanges();
                return Task.CompletedTask;
            }
        }
    }
}
