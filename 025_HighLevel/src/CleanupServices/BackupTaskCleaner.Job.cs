using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace HighLevel.CleanupServices
{
    /// <summary>
    /// The cleanup run: backup tasks that the backend no longer lists are removed locally. Database
    /// tasks and file tasks are each one scope; a failing scope is logged, recorded in the report
    /// when there is one, and does not stop the other.
    /// </summary>
    public partial class BackupTaskCleaner
    {
        private async Task DoJob(CancellationToken cancellationToken, CleanupReport report)
        {
            var remoteIds = await GetTaskIdsFromBackend(cancellationToken);

            await CleanScope(CleanupFailureScope.DatabaseTasks, report, async () =>
            {
                var localTasks = await _readonlyMultiDbTaskRepo.GetTasks(_dbOptionsProvider.CreateOptions(), cancellationToken: cancellationToken);
                await CleanMultiDbTasks(GetIdsToRemove(localTasks.Select(task => task.ApiID), remoteIds.MultiDbBackupApiIds));
            });

            await CleanScope(CleanupFailureScope.FileTasks, report, async () =>
            {
                var localTasks = await _multiFileTaskRepository.GetFileTasks(options: _dbOptionsProvider.CreateOptions());
                var apiIdsToRemove = GetIdsToRemove(localTasks.Select(task => task.ApiID), remoteIds.RemoteFileBackupIds);
                if (!apiIdsToRemove.Any())
                    return;

                _logger.Info("{message} {backupIds}", "Backup cleaner - removing file backups", apiIdsToRemove);
                await _fileBackupsManager.RemoveFileBackup(
                    localTasks.Where(task => apiIdsToRemove.Contains(task.ApiID)).Select(task => task.Id).ToList(), true);
            });
        }

        private async Task CleanScope(CleanupFailureScope scope, CleanupReport report, Func<Task> cleanup)
        {
            try
            {
                await cleanup();
            }
            catch (Exception e) when (!(e is OperationCanceledException))
            {
                _logger.Warn(e, "{message} {scope}", "Backup tasks cleanup - scope failed", scope);
                report?.AddFailure(scope, e);
            }
        }
    }
}
