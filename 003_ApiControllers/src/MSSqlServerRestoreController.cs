/*
 * Starts, polls and cancels SQL Server restore jobs, all keyed by a Guid. Restore hands the whole
 * request list to the restore runner and returns the Guid it gives back. The client then uses that
 * Guid to read progress from the memory status handler or to cancel through the runner. The status
 * handler is injected, while the runner comes from the current request's user facade.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.RestoreServices;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using AuthServices.UserFacadeInterfaces;

namespace ApiControllers
{
    [Route("api/mssql")]
    public class MSSqlServerRestoreController : ApiController
    {
        private readonly IMemoryStatusHandler _memoryStatusHandler;
        private readonly IRestoreServiceRunner _restoreServiceRunner;

        public MSSqlServerRestoreController(IHttpContextAccessor httpContextAccessor,
            IMemoryStatusHandler memoryStatusHandler)
        {
            _memoryStatusHandler = memoryStatusHandler;
            var userFacade = GetUserFacade(httpContextAccessor.HttpContext);
            _restoreServiceRunner = userFacade.RestoreServiceRunner;
        }

        [HttpPost("restore")]
        public async Task<IActionResult> Restore([FromBody] List<PerformMsSqlRestoreRequest> restoreRequestList,
            CancellationToken cancellationToken)
        {
            // The endpoint awaits nothing: it answers with the Guid from RunRestoreTask, and
            // progress is read later through GetRestoreStatus with that Guid.
            Guid restoreGuid = _restoreServiceRunner.RunRestoreTask(restoreRequestList);
            return Ok(restoreGuid);
        }

        [HttpGet("restore/{restoreGuid}")]
        public async Task<RestoreProcessStatus> GetRestoreStatus(Guid restoreGuid)
        {
            return await _memoryStatusHandler.GetRestoreProcess(restoreGuid);
        }

        [HttpPost("cancel-restore/{restoreId}")]
        public async Task<IActionResult> Cancel(Guid restoreId)
        {
            _restoreServiceRunner.CancelRestoreTask(restoreId);
            return Ok();
        }
    }
}
