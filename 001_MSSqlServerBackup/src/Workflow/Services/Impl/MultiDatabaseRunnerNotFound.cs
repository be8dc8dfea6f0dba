/*
 * Two exceptions for a multi-database runner lookup that found nothing: one is keyed by the
 * multi-database task's local id and the other by a single backup's remote id. Both derive from an
 * abstract base, so one catch of the base handles either case, while each message names the kind
 * of id that was searched and its value.
 */
using System;

namespace MSSqlServerBackup.Workflow.Services.Impl
{
    public class MultiDatabaseRunnerNotFoundByMultiDatabaseTaskLocalIdException : MultiDatabaseRunnerNotFoundException
    {
        private readonly long _multiDbTaskLocalId;

        public MultiDatabaseRunnerNotFoundByMultiDatabaseTaskLocalIdException(long multiDbTaskLocalId)
        {
            _multiDbTaskLocalId = multiDbTaskLocalId;
        }

        public override string Message => $"MultiDatabaseTaskLocalId: {_multiDbTaskLocalId}";
    }

    public class MultiDatabaseRunnerNotFoundBySingleBackupRemoteIdException : MultiDatabaseRunnerNotFoundException
    {
        private readonly long _backupTaskTaskRemoteId;

        public MultiDatabaseRunnerNotFoundBySingleBackupRemoteIdException(long backupTaskRemoteId)
        {
            _backupTaskTaskRemoteId = backupTaskRemoteId;
        }

        public override string Message => $"BackupTaskRemoteId: {_backupTaskTaskRemoteId}";
    }

    public abstract class MultiDatabaseRunnerNotFoundException : Exception
    {
    }
}
