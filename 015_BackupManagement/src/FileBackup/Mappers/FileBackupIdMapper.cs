/*
 * Resolves a file backup's remote Guid to its local numeric id by querying the injected
 * synchronization database; nothing is cached, so each call goes to the database.
 */
using System;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.MultiDatabaseBackup;
using JetBrains.Annotations;

namespace FileBackup.Mappers
{
    public class FileBackupIdMapper : IFileBackupIdMapper
    {
        [NotNull]
        private readonly ISynchronizationDatabase _synchronizationDatabase;

        public FileBackupIdMapper([NotNull] ISynchronizationDatabase synchDb)
        {
            _synchronizationDatabase = synchDb;
        }

        public long GetLocalId(Guid remoteId)
        {
            return _synchronizationDatabase.GetFileBackupLocalIdByRemoteId(remoteId, null);
        }
    }
}
