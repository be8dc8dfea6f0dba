/*
 * Exception carrying a remote backup task id; its Message override builds the not-found text from
 * that id on each read.
 */
using System;

namespace HighLevel.Managers
{
    internal class BackupTaskNotFoundException : Exception
    {
        private readonly long _backupTaskRemoteId;

        public BackupTaskNotFoundException(long backupTaskRemoteId)
        {
            _backupTaskRemoteId = backupTaskRemoteId;
        }

        public override string Message => $"Backup with remote id: {_backupTaskRemoteId} not found";
    }
}
