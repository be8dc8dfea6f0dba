/*
 * Serves read-only views of multi-database backup tasks. Both actions fetch through the task
 * service's GetMultiDbTasks and map each result to the API get model. The single-task route first
 * converts the Guid to its local id through the mapper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CoreStructure.MultiDatabaseBackup;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using AuthServices.UserFacadeInterfaces;
using MSSqlServerBackup;
using MSSqlServerBackup.Workflow.Services.Impl;
using NLog;
using ILogger = NLog.ILogger;
#pragma warning disable 1591

namespace ApiControllers
{
    [Route("api/backup")]
    [ApiController]
    public class MultiDbBackupGetController : ApiController
    {
        private readonly IMultiDbTaskService _service;
        private readonly IUserFacade _userFacade;
        private readonly ILogger _logger;
        private readonly IMultiDbTaskGuidMapper _mapper;

        public MultiDbBackupGetController(IHttpContextAccessor contextAccessor)
        {
            _userFacade = GetUserFacade(contextAccessor.HttpContext);
            _logger = _userFacade.AuthorizationManager.LoggedUserContext.GetLogger();
            _service = _userFacade.MultiDbTaskService;
            _mapper = _userFacade.MultiDbTaskGuidMapper;
        }

        [HttpGet("tasks")]
        public async Task<IActionResult> GetMultiDbTask()
        {
            // Null is passed instead of an id list, whereas the single-task route passes a
            // one-element list.
            var result = _service.GetMultiDbTasks(null);
            return Ok(result.Select(MultiDbTaskAPIGetModel.FromMultiDbTaskInformation));
        }

        [HttpGet("tasks/{taskId}")]
        public async Task<IActionResult> GetMultiDbTask(Guid taskId)
        {
            var localTaskId = await _mapper.GetTaskLocalId(taskId);
            var arg = new List<long>() {localTaskId};
            // Single throws unless exactly one task comes back for the id, and that exception
            // propagates out of the action.
            var result = _service.GetMultiDbTasks(arg).Single();
            return Ok(MultiDbTaskAPIGetModel.FromMultiDbTaskInformation(result));
        }
    }
}
