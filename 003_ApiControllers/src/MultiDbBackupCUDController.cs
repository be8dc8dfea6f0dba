/*
 * Handles create, update, delete, activate and deactivate requests for multi-database backup
 * tasks. Clients name tasks by Guid. Every handler except AddMultiTask first converts that Guid to
 * the local long id through the Guid mapper, then calls the multi-db task service with it. The
 * bulk operations resolve every id before touching any task, then apply the service call to each
 * id in order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ApiControllers.DatabaseBackup;
using Communication.BackupTasks;
using CoreStructure.MultiDatabaseBackup;
using MSSqlServerBackup;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace ApiControllers
{

    [Route("api/backup")]
    [ApiController]
    public class MultiDbBackupCUDController : ApiController
    {
        private readonly IMultiDbTaskService _service;
        private readonly IMultiDbTaskGuidMapper _mapper;
        private readonly IBackupTasksClient _client;

        public MultiDbBackupCUDController(IHttpContextAccessor contextAccessor)
        {
            var userFacade = GetUserFacade(contextAccessor.HttpContext);
            _service = userFacade.MultiDbTaskService;
            _mapper = userFacade.MultiDbTaskGuidMapper;
            _client = userFacade.BackupTasksClient;
        }

        [HttpPut("update-multi-db-task")]
        public async Task<IActionResult> AssignDatabasesToMultiDbTask([FromBody] MoveDatabaseToMultiDbTaskAPIModel request)
        {
            // The service works on local ids, so the Guid from the body is translated before the
            // call.
            var localTaskId = await _mapper.GetTaskLocalId(request.MultiDbTaskId);
            _service.AssignDatabasesToMultiDbTask(localTaskId, request);
            return Ok();
        }

        [HttpPost("database-backup/sql-server-backup/tasks")]
        public async Task<IActionResult> AddMultiTask([FromBody] AddMultiDbTaskAPIModel request)
        {
            // The stored task's Id is local, so the task is read back through GetMultiDbTasks to
            // build the API model; Single requires exactly one match.
            var taskDb = _service.AddMultiTask(request);
            
            var task = _service.GetMultiDbTasks(new List<long> { taskDb.Id }).Single();
            return Ok(MultiDbTaskAPIGetModel.FromMultiDbTaskInformation(task));
        }

        /// <summary>
        /// This parameter has no FromBody attribute, and neither do the ones below. Because the
        /// class carries ApiController, a complex type like this one is still bound from the
        /// request body.
        /// </summary>
        [HttpPost("multi-task-update")]
        public async Task<IActionResult> UpdateMultiTask(UpdateMultiDbTaskAPIModel request)
        {
            var localId = await _mapper.GetTaskLocalId(request.MultiDbTaskId);
            _service.UpdateMultiTask(localId, request);
            return Ok();
        }

        [HttpDelete("operations/delete-tasks")]
        public async Task<IActionResult> DeleteMultiTask(MultiDbTaskListHttpRequestModel request)
        {
            var localTaskIds = await request.GetLocalTaskIds(_mapper);
            // If a service call throws partway through, tasks already handled stay deleted; this
            // loop does no rollback.
            foreach (var taskId in localTaskIds)
            {
                _service.DeleteMultiTask(taskId);
            }
            return Ok();
        }

        [HttpPost("operations/activate-tasks")]
        public async Task<IActionResult> Activate(MultiDbTaskListHttpRequestModel request)
        {
            var localTaskIds = await request.GetLocalTaskIds(_mapper);
            foreach (var taskId in localTaskIds)
            {
                _service.Activate(taskId);
            }
            return Ok();
        }

        [HttpPost("operations/deactivate-tasks")]
        public async Task<IActionResult> Dectivate(MultiDbTaskListHttpRequestModel request)
        {
            var localTaskIds = await request.GetLocalTaskIds(_mapper);
            foreach (var taskId in localTaskIds)
            {
                _service.Dectivate(taskId);
            }
            return Ok();
        }
    }
}
