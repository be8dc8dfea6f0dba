/*
 * Fills a restore request's file ids from a task id. It asks the backup tasks client for that
 * task's file id and replaces whatever list the request held with a list containing only that id.
 */
using Communication.BackupTasks;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.HighLevelLogic.RestoreFiles;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace HighLevel.Managers.FilesRestoreServices.Helpers
{
    public class FilesRestoreMapper : IFilesRestoreMapper
    {
        private readonly IBackupTasksClient _backupTasksClient;
        public FilesRestoreMapper(IBackupTasksClient backupTasksClient)
        {
            _backupTasksClient = backupTasksClient;
        }

        public async Task MapFromTaskId(FilesRestoreRequest request, string taskId)
        {
            var fileId = await _backupTasksClient.GetFileIdFromTaskId(taskId);
            request.FileIds = new List<long> { fileId };
        }
    }
}
