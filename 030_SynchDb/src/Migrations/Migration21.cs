/*
 * Moves two-way root nodes, and the files and folders beneath them, to a Sync folder derived from
 * the database path. Each child path is rebuilt from the part after a known sync folder name. The
 * second branded name is tried first, then the first name, then a pattern match, and a path with
 * none of these is left unchanged. All edits are saved in one SaveChanges at the end.
 */
using BrandingValues;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace SynchDb.Migrations
{
    internal class Migration21 : CustomMigration
    {
        private readonly string _pathToDatabase;

        public Migration21(int migrationNumber, SynchEntitiesDbContext synchEntitiesDbContext, string pathToDatabaseFile)
            : base(migrationNumber, synchEntitiesDbContext)
        {
            _pathToDatabase = pathToDatabaseFile;
        }

        public override Task Execute()
        {
            foreach (var twoWayRootNodes in synchEntitiesDbContext.RootNodes.Where(n => n.TwoWaySync))
            {
                // Both names are read by index, so the branded list needs at least two entries.
                var firstDir = Branding.PossibleTwoWaySyncDirNames[0];
                var secondDir = Branding.PossibleTwoWaySyncDirNames[1];
                // Matches Sync, then any 67 characters, then Sync, with word boundaries at both
                // ends. It is used only when neither branded name occurs in the path.
                var regex = @"\bSync.{67}Sync\b";
                var pathOfProfiles = string.Join("\\", _pathToDatabase.Split('\\').Take(6));
                var pathOfSynch = pathOfProfiles.Replace("Profiles", "Sync");
                // As in the prefix-based rewrite, only the root itself and what lies below it are
                // moved, so files and folders of one-way roots keep their paths.
                string oldSyncPath = twoWayRootNodes.LocalPath;
                string oldSyncPrefix = oldSyncPath.TrimEnd('\\') + "\\";

                foreach (var ibardFile in synchEntitiesDbContext.Files.Where(f => f.LocalPath == oldSyncPath || f.LocalPath.StartsWith(oldSyncPrefix)))
                {
                    // Example: with secondDir equal to S2 and path X\S2\f.txt, IndexOf gives 2 and
                    // Remove drops the first 4 characters, leaving \f.txt. The new path is then
                    // pathOfSynch + \f.txt. The first occurrence of the name decides the cut.
                    if (ibardFile.LocalPath.Contains(secondDir))
                        ibardFile.LocalPath = pathOfSynch
                            + ibardFile.LocalPath.Remove(0, ibardFile.LocalPath.IndexOf(secondDir) + secondDir.Length);
                    else if (ibardFile.LocalPath.Contains(firstDir))
                        ibardFile.LocalPath = pathOfSynch
                            + ibardFile.LocalPath.Remove(0, ibardFile.LocalPath.IndexOf(firstDir) + firstDir.Length);
                    else
                    {
                        Match match = Regex.Match(ibardFile.LocalPath, regex);
                        // On a match, everything up to the end of the match is cut off; without a
                        // match the path stays as it was.
                        if (match.Success)
                            ibardFile.LocalPath = pathOfSynch
                                + ibardFile.LocalPath.Remove(0, match.Index + match.Length);
                    }
                }

                // Folders follow the same three-way rule as files.
                foreach (var ibardFolder in synchEntitiesDbContext.Directories.Where(f => f.LocalPath == oldSyncPath || f.LocalPath.StartsWith(oldSyncPrefix)))
                {
                    if (ibardFolder.LocalPath.Contains(secondDir))
                        ibardFolder.LocalPath = pathOfSynch
                            + ibardFolder.LocalPath.Remove(0, ibardFolder.LocalPath.IndexOf(secondDir) + secondDir.Length);
                    else if (ibardFolder.LocalPath.Contains(firstDir))
                        ibardFolder.LocalPath = pathOfSynch
                            + ibardFolder.LocalPath.Remove(0, ibardFolder.LocalPath.IndexOf(firstDir) + firstDir.Length);
                    else
                    {
                        Match match = Regex.Match(ibardFolder.LocalPath, regex);
                        if (match.Success)
                            ibardFolder.LocalPath = pathOfSynch
                                + ibardFolder.LocalPath.Remove(0, match.Index + match.Length);
                    }
                }

                // The root is moved last, after its children were selected by its old path.
                twoWayRootNodes.LocalPath = pathOfSynch;
            }

            synchEntitiesDbContext.SaveChanges();
            return Task.CompletedTask;
        }
    }
}
