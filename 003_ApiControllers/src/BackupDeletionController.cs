/*
 * Deletes backup tasks and runs task cleanup for the calling user. Services come from that user's
 * facade in HttpContext, so building the controller throws when the request carries no facade.
 * Mixed task ids are split into multi-database tasks and remote file backups, and each group is
 * deleted one id at a time. Errors are turned into HTTP responses by BackupTaskDeletionFilter.
 */
using System.Linq;
using System.Threading.Tasks;
using CoreStructure.ApiContracts.ApiResponses;
using CoreStructure.MultiDatabaseBackup;
using CoreStructure.ProtocolndependentControllers.Models;
using HighLevel.CleanupServices;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using MSSqlServerBackup;

namespace ApiControllers
{
    [Route("api/backup")]
    [ApiController]
    [BackupTaskDeletionFilter]
    public class BackupDeletionController : ApiController
    {
        private readonly IMultiDbTaskService _service;
        private readonly IMultiDbTaskGuidMapper _dbBackupIdMapper;
        private readonly IBackupIdConverter _idConverter;
        private readonly IFileBackupIdMapper _fileBackupIdMapper;
        private readonly CoreStructure.HighLevelLogic.IBackupsManager _fileBackupsManager;
        private readonly IBackupTaskCleaner _backupTaskCleaner;

        public BackupDeletionController(IHttpContextAccessor contextAccessor, IBackupTaskCleaner backupTaskCleaner)
        {
            // The accessor's context is read in the constructor, so the controller has to be
            // created inside a request whose Items already hold the facade.
            var userFacade = GetUserFacade(contextAccessor.HttpContext);
            _service = userFacade.MultiDbTaskService;
            _dbBackupIdMapper = userFacade.MultiDbTaskGuidMapper;
            _idConverter = userFacade.BackupIdConverter;
            _fileBackupIdMapper = userFacade.FileIdMapper;
            _fileBackupsManager = userFacade.BackupsManager;
            _backupTaskCleaner = backupTaskCleaner;
        }

        [HttpPost("operations/delete-tasks")]
        public async Task<IActionResult> DeleteMultiTask(AllTaskIds request)
        {
            // The converter sorts the API ids into groups. Multi-database ids need mapping to
            // local ids first, while remote file ids are used as they are.
            var groupedBackupIds = _idConverter.GetGroupedBackupIds(request.TaskIds);

            // Select is lazy, so each global-to-local mapping starts only when the loop reaches it
            // and is awaited inside the body. Deletions run in sequence, and an exception leaves
            // the earlier deletions already done.
            foreach (var localTaskId in groupedBackupIds.MultiDbBackupApiIds.Select(globalId => _dbBackupIdMapper.GetTaskLocalId(globalId)))
            {
                await _service.DeleteMultiTask(await localTaskId, HttpContext.RequestAborted);
            }
            
            foreach (var remoteTaskId in groupedBackupIds.RemoteFileBackupIds)
            {
                // Each file backup is removed with its own one-element list, so a failure stops
                // the loop after the earlier removals have finished.
                await _fileBackupsManager.RemoveFileBackup(new System.Collections.Generic.List<System.Guid> { remoteTaskId });
            }

            return Ok();
        }

        [HttpPost("operations/cleanup-tasks")]
        public async Task<IActionResult> CleanupTasks()
        {
            var report = await _backupTaskCleaner.CleanupNow(HttpContext.RequestAborted);
            // A report with any failure becomes an exception, which the filter maps to a 400
            // carrying separate database and file failure flags.
            if (report.HasFailures)
            {
                throw new TasksCleanupFailedException(report);
            }

            return Ok();
        }
    }
}
