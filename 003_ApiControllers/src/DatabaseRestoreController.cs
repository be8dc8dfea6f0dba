/*
 * Starts, tracks and cancels database restores from SQL Server and PostgreSQL backup points. Each
 * restore endpoint stamps the DBMS type onto the request target. It then has the per-user restore
 * manager build a list of restore definitions from the task, the point and the request, and passes
 * that list to the restore runner, which returns a GUID. Clients poll status with that GUID
 * through the in-memory status handler, and cancel through the runner by the same ID. The manager
 * and runner come from the user facade of the current HTTP context; the status handler and
 * server-information service are injected.
 */
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.ApiContracts.ApiResponses;
using CoreStructure.RestoreServices;
using System;
using System.Threading;
using System.Threading.Tasks;
using AuthServices.UserFacadeInterfaces;
using CoreStructure.MSSqlServerBackup;
using ApiControllers.SqlServerInformation;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace ApiControllers
{
    [Route("api/backup/database-backup")]
    [SqlServerInformationExceptionFilter]
    public class DatabaseRestoreController : ApiController
    {
        private readonly IMemoryStatusHandler _memoryStatusHandler;
        private readonly IServerInformationService _serverInformation;
        private readonly IDbRestoreManager _dbRestoreManager;
        private readonly IRestoreDbServiceRunner _restoreDbServiceRunner;

        public DatabaseRestoreController(IHttpContextAccessor httpContextAccessor,
            IMemoryStatusHandler memoryStatusHandler,
            IServerInformationService serverInformation)
        {
            _memoryStatusHandler = memoryStatusHandler;
            _serverInformation = serverInformation;
            var userFacade = GetUserFacade(httpContextAccessor.HttpContext);
            _restoreDbServiceRunner = userFacade.RestoreDbServiceRunner;
            _dbRestoreManager = userFacade.DbRestoreManager;
        }

        [HttpPost("sql-server-backup/tasks/{taskId}/restore-points/{pointId}/restore")]
        public async Task<IActionResult> Restore([FromBody] DbRestoreRequest restoreRequest, Guid taskId, long pointId, CancellationToken cancellationToken)
        {
            // Called before any restore work is done; the PostgreSQL endpoint makes no such call.
            _serverInformation.CheckSmo();
            // The DBMS type comes from the route, overwriting whatever the client sent, so
            // CreateDbRestoreList always sees SqlServer here.
            restoreRequest.Target.Server.DbmsType = DbmsType.SqlServer;

            var restoreDefinitionsList = await _dbRestoreManager.CreateDbRestoreList(restoreRequest, taskId, pointId, cancellationToken);

            // The returned GUID is the handle clients pass to GetRestoreStatus and Cancel.
            var restoreGuid = await _restoreDbServiceRunner.RunRestoreTask(restoreDefinitionsList, pointId, DbmsType.SqlServer);

            return Ok(new RestoreResponse{RestoreId = restoreGuid} );
        }

        [HttpPost("postgres/tasks/{taskId}/restore-points/{pointId}/restore")]
        public async Task<IActionResult> RestorePostgres([FromBody] DbRestoreRequest restoreRequest, Guid taskId, long pointId, CancellationToken cancellationToken)
        {
            restoreRequest.Target.Server.DbmsType = DbmsType.Postgres;

            var restoreDefinitionsList = await _dbRestoreManager.CreateDbRestoreList(restoreRequest, taskId, pointId, cancellationToken);

            var restoreGuid = await _restoreDbServiceRunner.RunRestoreTask(restoreDefinitionsList, pointId, DbmsType.Postgres);

            return Ok(new RestoreResponse { RestoreId = restoreGuid });
        }

        /// <summary>
        /// Although the route sits under sql-server-backup, no DBMS check is made; any restore GUID
        /// is looked up in the memory status handler, PostgreSQL ones included.
        /// </summary>
        [HttpGet("sql-server-backup/restore/{restoreGuid}")]
        public async Task<RestoreProcessStatus> GetRestoreStatus(System.Guid restoreGuid)
        {
            return await _memoryStatusHandler.GetRestoreProcess(restoreGuid);
        }

        [HttpPost("sql-server-backup/cancel-restore/{restoreId}")]
        public async Task<IActionResult> Cancel(System.Guid restoreId)
        {
            // CancelRestoreTask is called without awaiting a result, and the endpoint answers 200
            // OK as soon as it returns.
            _restoreDbServiceRunner.CancelRestoreTask(restoreId);
            return Ok();
        }
    }
}
