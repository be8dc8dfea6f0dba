/*
 * Exception that carries a backup task's remote id and reports it as its whole message, in the
 * form "BackupTaskRemoteId: 42".
 */
using System;

namespace MSSqlServerBackup.Workflow.Services.Impl
{
    public class BackupAlreadyRegistered : Exception
    {
        private readonly long _backupTaskRemoteId;

        public BackupAlreadyRegistered(long backupTaskRemoteId)
        {
            _backupTaskRemoteId = backupTaskRemoteId;
        }

        public override string Message => $"BackupTaskRemoteId: {_backupTaskRemoteId}";
    }
}
