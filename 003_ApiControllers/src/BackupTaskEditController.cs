/*
 * Edits the schedule and retention of a backup task that may be either a database task or a file
 * task. Each endpoint builds two handlers, and HandleTaskByType asks the id converter for the
 * task's type and runs only the matching one. Unlike the other backup controllers, the services
 * come from the constructor's injected dependencies and not from the user facade.
 */
using System;
using System.Threading.Tasks;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.ApiContracts.ApiResponses;
using CoreStructure.HighLevelLogic;
using MSSqlServerBackup;
using Microsoft.AspNetCore.Mvc;
using NLog;

namespace ApiControllers
{
    [Route("api/backup")]
    [ApiController]
    public class BackupTaskEditController : ApiController
    {
        private readonly IBackupIdConverter _backupIdConverter;
        private readonly ILogger _logger;
        private readonly IBackupsManager _backupsManager;
        private readonly IMultiDbTaskService _multiDbTaskService;

        public BackupTaskEditController(IBackupIdConverter backupIdConverter, ILogger logger, IBackupsManager backupsManager,
            IMultiDbTaskService multiDbTaskService)
        {
            _backupIdConverter = backupIdConverter;
            _logger = logger;
            _backupsManager = backupsManager;
            _multiDbTaskService = multiDbTaskService;
        }

        [HttpPost("tasks/{taskId}/schedule")]
        public async Task<IActionResult> EditMultiTaskSchedule([FromBody] EditMultiTaskScheduleRequest editMultiTaskScheduleRequest, Guid taskId)
        {
            // Validation runs before the type lookup, so an invalid schedule is rejected without
            // touching either service.
            editMultiTaskScheduleRequest.Validate();
            return await HandleTaskByType(taskId, handleDatabaseTask: async () =>
                    await _multiDbTaskService.EditDbTaskSchedule(editMultiTaskScheduleRequest, taskId),
                handleFileTask: async () => await _backupsManager.EditFileTaskSchedule(editMultiTaskScheduleRequest, taskId));
        }

        [HttpPost("tasks/{taskId}/retention")]
        public async Task<IActionResult> EditMultiTaskRetention([FromBody] RetentionRequest retentionApiModel, Guid taskId)
        {
            // Both handlers pass HttpContext.RequestAborted, so a client disconnect can cancel the
            // retention update.
            return await HandleTaskByType(taskId, handleDatabaseTask: async () =>
                    await _multiDbTaskService.UpdateRetention(
                        retentionApiModel.Retention, taskId, HttpContext.RequestAborted),
                handleFileTask: async () =>
                    await _backupsManager.UpdateRetention(retentionApiModel.Retention, taskId, HttpContext.RequestAborted));
        }

        /// <summary>
        /// Runs the database or file handler based on the type the converter reports for taskId and
        /// returns 200 once it completes. Any other type logs a warning and returns 404 without
        /// calling either handler.
        /// </summary>
        private async Task<IActionResult> HandleTaskByType(Guid taskId, Func<Task> handleDatabaseTask, Func<Task> handleFileTask)
        {
            var taskInfo = _backupIdConverter.GetBackupTypeInformation(taskId);
            switch (taskInfo.Type)
            {
                case BackupTypeEnum.Database:
                    await handleDatabaseTask();
                    return Ok();
                case BackupTypeEnum.File:
                    await handleFileTask();
                    return Ok();
                default:
                    _logger.Warn("{message} {taskId}", "Unknown task type", taskId);
                    return StatusCode(404);
            }
        }
    }
}
