/*
 * Creates the upload transfer task for one database backup. It combines local file info, a
 * transfer token, the file name on the server, the backup task configuration, backup data, the
 * transfer group, the remote parent folder id, task actions and a backup key into one object.
 */
using System.Diagnostics.CodeAnalysis;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.MultiDatabaseBackup.Models;
using CoreStructure.TransferTasksManagement;
using CoreStructure;

namespace MSSqlServerBackup.Remote.Tasks
{
    public interface IDatabaseBackupTransferTasksFactory
    {
        [SuppressMessage("naming", "CA1716:Identifiers should not match keywords", Justification = "We are using factory method pattern to create Task.")]
        IDatabaseBackupUploadTransferTask CreateUploadDatabaseBackupTask(IFSInfo localElement, ITransferToken token,
                                                                         string fileNameOnServer, IDatabaseBackupTask backupTask,
                                                                         BackupInformationData backupData, ITransferGroup transferGroup,
                                                                          long parentFolderId, IBackupTaskActions backupTaskActions, string backupKey);
    }
}
