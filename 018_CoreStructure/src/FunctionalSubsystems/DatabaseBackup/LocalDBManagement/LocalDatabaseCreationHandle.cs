/*
 * Tracks the creation of a local database: its absolute file path, the version expected and the
 * version prepared, whether it was built from scratch, and the lockable database object involved.
 */
using System;
using System.IO;

namespace CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement
{
    public class LocalDatabaseCreationHandle
    {
        public const int FirstDatabaseVersion = 1;

        public string PathToDatabase { get; set; }
        public int PredictedDatabaseVersion { get; set; }
        public int PreparedDatabaseVersion { get; set; }
        public bool CreatedFromBegining { get; set; }
        public ILockableDatabase LockableDatabase { get; private set; }

        public LocalDatabaseCreationHandle(ILockableDatabase lockableDatabase, string pathToDatabase, int predictedDatabaseVersion)
        {
            LockableDatabase = lockableDatabase;
            PathToDatabase = pathToDatabase;
            // Resolves a relative path against the current working directory and normalises it, so
            // "data/db" becomes an absolute path under that directory. An already rooted path is
            // only normalised. Paths assigned later through the setter are not resolved this way.
            PathToDatabase = Path.GetFullPath(Path.Combine(Environment.CurrentDirectory, PathToDatabase));
            PredictedDatabaseVersion = predictedDatabaseVersion;
        }

        /// <summary>
        /// Assumes FirstDatabaseVersion (1) as the predicted version.
        /// </summary>
        public LocalDatabaseCreationHandle(ILockableDatabase lockableDatabase, string pathToDatabase) : this(
            lockableDatabase, pathToDatabase, FirstDatabaseVersion)
        {
        }
    }
}
