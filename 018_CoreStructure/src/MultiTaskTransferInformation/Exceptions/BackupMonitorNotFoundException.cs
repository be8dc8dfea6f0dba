/*
 * A backup monitor lookup failed. The abstract base can only be raised through a subclass, and the
 * file variant keeps the local id and builds its message from it.
 */
using System;

namespace CoreStructure.MultiTaskTransferInformation.Exceptions
{
    public abstract class BackupMonitorNotFoundException : Exception
    {
        protected BackupMonitorNotFoundException() { }        
    }

    public class FileBackupMonitorNotFoundException : BackupMonitorNotFoundException
    {
        public readonly long LocalBackupId;

        public FileBackupMonitorNotFoundException(long localBackupId)
        {
            LocalBackupId = localBackupId;
        }

        public override string Message => $"File backup with local id: {LocalBackupId} not found";
    }
}
