/*
 * Checks that each requested root file id belongs to the roots of a restore point fetched from the
 * backup tasks client for the given task and restore id. Every missing root is logged, and a
 * single RootFileIdDontBelongToGivenRestorePointException is thrown afterwards if any root was
 * missing.
 */
using Communication.BackupTasks;
using CoreStructure.HighLevelLogic.RestoreFiles;
using HighLevel.Managers.Exceptions;
using MSSqlServerBackup;
using NLog;
using System.Linq;
using System.Threading.Tasks;

namespace HighLevel.Managers.FilesRestoreServices.Helpers
{
    public class FilesRestoreHelper : IFilesRestoreHelper
    {
    

        readonly IBackupTasksClient _backupTasksClient;
        readonly ILogger _logger;

        public FilesRestoreHelper( IBackupTasksClient backupTasksClient, ILogger logger)
        {

            _backupTasksClient = backupTasksClient;
            _logger = logger;
        }

        public async Task CheckIfRootsBelongToRestorePoint(System.Collections.Generic.List<long> roots, System.Guid taskId, long restoreId, System.Threading.CancellationToken cancellationToken)
        {
            bool isAllRootBelongToRestorePoint = true;
            var restorePoint = await _backupTasksClient.GetFileRestorePoint(taskId, restoreId, cancellationToken);
            // An empty roots list passes the check without logging anything.
            foreach (var root in roots.Where(root => !restorePoint.Roots.Contains(root)))
            {
                _logger.Info("{message} {fileId}", "Root FileId do not belong to restore point, fileId:",root);
                isAllRootBelongToRestorePoint = false;
            }

            // The exception is thrown only after the loop ends, so the log lists all the missing
            // roots rather than stopping at the first one.
            if (!isAllRootBelongToRestorePoint)
            {
                throw new RootFileIdDontBelongToGivenRestorePointException();
            }
        }
    }
}
