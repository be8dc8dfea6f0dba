/*
 * Reads backup tasks for the calling user. It lists all of them, gives one task's details, and
 * gives a task's most recent run state. Services and the logger come from the user facade in
 * HttpContext, resolved in the constructor. Every per-task endpoint first asks the id converter
 * for the task's type. Database tasks are then resolved from the global Guid to a local id through
 * the mapper, and file tasks go straight to the backups manager. Unknown types are logged and
 * answered with 404. Errors that escape are handled by BackupGetFilter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AuthServices.UserFacadeInterfaces;
using CoreStructure;
using CoreStructure.ApiContracts.ApiResponses;
using CoreStructure.HighLevelLogic;
using CoreStructure.MultiBackupTask.State;
using CoreStructure.MultiDatabaseBackup;
using CoreStructure.MultiTaskTransferInformation.Interface;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using MSSqlServerBackup;
using MSSqlServerBackup.Services;
using NLog;

namespace ApiControllers
{
    [Route("api/backup")]
    [ApiController]
    [ApiControllers.DatabaseBackup.BackupGetFilter]
    public class BackupTaskGetController : ApiController
    {
        private readonly IMultiDbTaskService _service;
        private readonly IMultiDbRunnerProvider _multiDbRunnerProvider;
        private readonly IUserFacade _userFacade;
        private readonly ILogger _logger;
        private readonly IMultiDbTaskGuidMapper _mapper;
        private readonly IBackupsManager _backupsManager;
        private readonly IBackupIdConverter _idConverter;
        
        public BackupTaskGetController(IHttpContextAccessor contextAccessor)
        {
            _userFacade = GetUserFacade(contextAccessor.HttpContext);
            // The logger comes from the logged-in user's context, so warnings are written in that
            // user's logging scope.
            _logger = _userFacade.LoggedUserContext.GetLogger();
            _backupsManager = _userFacade.BackupsManager;
            _multiDbRunnerProvider = _userFacade.MultiDbRunnerProvider;
            _service = _userFacade.MultiDbTaskService;
            _mapper = _userFacade.MultiDbTaskGuidMapper;
            _idConverter = _userFacade.BackupIdConverter;
        }

        [HttpGet("tasks")]
        public async Task<IActionResult> GetTasks()
        {
            // Database and file sources are read in separate try blocks. A failing source is
            // logged and left out, and the other source's tasks are still returned with 200.
            var allBackups = new List<object>();
            try
            {
                var multiDbTasks = await _service.GetMultiDbTasksRO();
                // Each database task is projected into its API model so both kinds of task can
                // share one untyped list.
                var dbBackups = multiDbTasks.Select(MultiDbTaskAPIGetModel.FromMultiDbTaskInformation);
                allBackups.AddRange(dbBackups);
            }
            catch (Exception ex)
            {
                _logger.Warn(ex, "{message} {exception}", "error during getting db backup tasks", ex);
            }

            try
            {
                var fileBackups = await _backupsManager.GetFileBackups();
                allBackups.AddRange(fileBackups);
            }
            catch (Exception ex)
            {
                _logger.Warn(ex, "{message} {exception}", "error during getting file tasks", ex);
            }

            return Ok(allBackups);
        }

        [HttpGet("tasks/{id}/backups/recent")]
        public async Task<IActionResult> GetActualState(string id)
        {
            var taskInfo = _idConverter.GetBackupTypeInformation(id);
            switch (taskInfo.Type)
            {
                case BackupTypeEnum.Database:
                    // Guid.Parse throws on an id that is not a Guid. The parsed value is then
                    // mapped to the local id that the runner provider is keyed by.
                    var backupId = Guid.Parse(id);
                    var taskId = await _mapper.GetTaskLocalId(backupId);

                    var runner = _multiDbRunnerProvider.GetMultiDbTaskRunnerByMultiDbTaskLocalId(taskId);
                    var monitor = runner.MultipleDatabaseStateMonitor as MultiTaskStateMonitorBase;
                    // The state comes from the in-memory monitor of the task's runner, not from
                    // the task service.
                    var state = monitor.GetRecentState();
                    return Ok(state);
                case BackupTypeEnum.File:
                    Guid.TryParse(id, out var remoteId);
                    return Ok(await _backupsManager.GetBackupState(remoteId));
                default:
                    _logger.Warn("{message} {taskId}", "Unknown task type", id);
                    return StatusCode(404);
            }
        }

        [HttpGet("tasks/{taskId}")]
        public async Task<IActionResult> GetTaskInformation(string taskId)
        {
            var taskInfo = _idConverter.GetBackupTypeInformation(taskId);
            switch (taskInfo.Type)
            {
                case BackupTypeEnum.Database:
                    var guidValue = Guid.Parse(taskId);
                    return await GetMultiDbTaskInformation(guidValue);
                case BackupTypeEnum.File:
                    var fileBackupId = Guid.Parse(taskId);
                    return Ok(await _backupsManager.GetFileBackup(fileBackupId));
                default:
                    _logger.Warn("{message} {taskId}", "Unknown task type", taskId);
                    return StatusCode(404);
            }
        }

        /// <summary>
        /// Looks up one database task by its local id. Single throws unless the service returns
        /// exactly one task for that id.
        /// </summary>
        private async Task<IActionResult> GetMultiDbTaskInformation(Guid taskId)
        {
            var taskInternalId = await _mapper.GetTaskLocalId(taskId);

            var tasks = await _service.GetMultiDbTasksRO(new List<long> { taskInternalId });
            var task = tasks.Single();
            return Ok(MultiDbTaskAPIGetModel.FromMultiDbTaskInformation(task));
        }
    }
}
