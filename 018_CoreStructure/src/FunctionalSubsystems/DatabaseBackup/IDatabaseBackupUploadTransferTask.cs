/*
 * An upload transfer task carrying a database backup's metadata: uncompressed size, database and
 * server names, comment, backup kind, backup date and the backup info id on the server.
 */
using CoreStructure.TransferTasksManagement;
using System;

namespace CoreStructure.FunctionalSubsystems.DatabaseBackup
{
    public interface IDatabaseBackupUploadTransferTask : IUploadTransferTask
    {
        long UncompressedSize { get; }
        string DatabaseName { get; }
        string ServerName { get; }
        string BackupComment { get; }
        DBBackupType BackupType { get; }
        DateTime BackupDate { get; }
        long BackupInfoIDOnServer { get; }
    }
}
