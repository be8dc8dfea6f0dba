/*
 * Creates and edits multi-database backup tasks for SQL Server and PostgreSQL over HTTP. Clients
 * address tasks by public GUID, and the per-user GUID mapper turns that into the local numeric ID
 * the task service works with. Each endpoint forces the DBMS type from its route (PostgreSQL
 * routes also force the authentication type) and calls the task service with the request-aborted
 * token. It then reads the task back by local ID and returns it as a MultiDbTaskAPIGetModel. The
 * service and mapper come from the user facade of the current HTTP context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;
using CoreStructure.MultiDatabaseBackup;
using CoreStructure.MultiDatabaseBackup.ExceptionsAndErrorHandling;
using AuthServices.UserFacadeInterfaces;
using ApiControllers.ExceptionFilterStuff.ExceptionsFilters;
using MSSqlServerBackup;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace ApiControllers
{
    [Route("api/backup")]
    [ApiController]
    [MultiDbBackupCUDOperationsFilter]
    public class MultiDbBackupCUController : ApiController
    {
        private readonly IMultiDbTaskService _service;
        private readonly IMultiDbTaskGuidMapper _mapper;

        public MultiDbBackupCUController(IHttpContextAccessor contextAccessor)
        {
            var userFacade = GetUserFacade(contextAccessor.HttpContext);
            _service = userFacade.MultiDbTaskService;
            _mapper = userFacade.MultiDbTaskGuidMapper;
        }

        [HttpPost("database-backup/sql-server-backup/tasks")]
        public async Task<IActionResult> AddMultiTask([FromBody] AddMultiDbTaskAPIModel request)
        {
            // The route decides the DBMS, and any client value is overwritten. AddMultiTask
            // returns the local ID directly, so no GUID lookup is needed to read the new task
            // back.
            request.Server.DbmsType = DbmsType.SqlServer;

            var multiDbTaskLocalId = await _service.AddMultiTask(request, HttpContext.RequestAborted);
            var taskInformation = await GetTaskInfo(multiDbTaskLocalId);

            return Ok(taskInformation);
        }

        [HttpPatch("database-backup/sql-server-backup/tasks/{id}")]
        public async Task<IActionResult> UpdateMultiTask(Guid id, [FromBody] UpdateMultiDbTaskAPIModel request)
        {
            // The GUID is mapped first because UpdateMultiTask takes both the local ID and the
            // GUID, and the local ID is reused to read the task back.
            var localId = await _mapper.GetTaskLocalId(id);
            request.Server.DbmsType = DbmsType.SqlServer;

            await _service.UpdateMultiTask(localId, id, request, HttpContext.RequestAborted);

            var taskInformation = await GetTaskInfo(localId);

            return Ok(taskInformation);
        }

        [HttpPatch("database-backup/sql-server-backup/tasks/{id}/scope")]
        public async Task<IActionResult> UpdateMultiTaskScope(Guid id, [FromBody] ScopeUpdateRequest scope)
        {
            var localId = await _mapper.GetTaskLocalId(id);

            await _service.UpdateMultiTaskScope(localId, id, scope, HttpContext.RequestAborted);

            var taskInformation = await GetTaskInfo(localId);

            return Ok(taskInformation);
        }

        [HttpPost("database-backup/postgres/tasks")]
        public async Task<IActionResult> AddPostgresMultiTask([FromBody] AddMultiDbTaskAPIModel request)
        {
            // The PostgreSQL add forces both the authentication type and the DBMS type, while the
            // SQL Server add keeps whatever authentication type the client sent.
            request.Authentication.Type = AuthenticationType.Postgres;
            request.Server.DbmsType = DbmsType.Postgres;

            var multiDbTaskLocalId = await _service.AddMultiTask(request, HttpContext.RequestAborted);
            var taskInformation = await GetTaskInfo(multiDbTaskLocalId);

            return Ok(taskInformation);
        }

        [HttpPatch("database-backup/postgres/tasks/{id}")]
        public async Task<IActionResult> UpdatePostgresMultiTask(Guid id, [FromBody] UpdateMultiDbTaskAPIModel request)
        {
            var localId = await _mapper.GetTaskLocalId(id);
            request.Authentication.Type = AuthenticationType.Postgres;
            request.Server.DbmsType = DbmsType.Postgres;

            await _service.UpdateMultiTask(localId, id, request, HttpContext.RequestAborted);

            var taskInformation = await GetTaskInfo(localId);

            return Ok(taskInformation);
        }

        [HttpPatch("database-backup/postgres/tasks/{id}/scope")]
        public async Task<IActionResult> UpdatePostgresMultiTaskScope(Guid id, [FromBody] ScopeUpdateRequest scope)
        {
            var localId = await _mapper.GetTaskLocalId(id);

            await _service.UpdateMultiTaskScope(localId, id, scope, HttpContext.RequestAborted);

            var taskInformation = await GetTaskInfo(localId);

            return Ok(taskInformation);
        }

        [HttpPatch("database-backup/postgres/tasks/{id}/force-ssl")]
        public async Task<IActionResult> UpdatePostgresMultiTaskForceSsl(Guid id, [FromBody] ForceSslConnectionRequest request)
        {
            // A missing body becomes a NOT_PROVIDED validation error on ForceSslConnection instead
            // of a null dereference; Validate then checks the body's fields.
            if (request == null)
                throw new ValidationException(string.Empty, nameof(request.ForceSslConnection),
                    ApiControllers.Requests.JsonErrorCodes.NOT_PROVIDED);
            
            request.Validate();

            // ForceSslConnection is nullable here, and .Value throws if it is still null. The
            // service updates by GUID, and the local ID is resolved only afterwards, to read the
            // task back.
            await _service.UpdateForceSslConnection(request.ForceSslConnection.Value, id, HttpContext.RequestAborted);
            var localId = await _mapper.GetTaskLocalId(id);
            var taskInformation = await GetTaskInfo(localId);

            return Ok(taskInformation);
        }

        [HttpPatch("database-backup/sql-server-backup/tasks/{id}/local-backup-path")]
        public async Task<IActionResult> UpdateMultiTaskLocalBackupPath(Guid id, [FromBody] LocalBackupPathRequest request)
        {
            return await UpdateLocalBackupPath(id, request);
        }

        [HttpPatch("database-backup/postgres/tasks/{id}/local-backup-path")]
        public async Task<IActionResult> UpdatePostgresMultiTaskLocalBackupPath(Guid id, [FromBody] LocalBackupPathRequest request)
        {
            return await UpdateLocalBackupPath(id, request);
        }

        /// <summary>
        /// Shared by the SQL Server and PostgreSQL local-backup-path routes. Neither route sets a
        /// DBMS type, so both make the same update. As with force-SSL, a null body is reported as
        /// NOT_PROVIDED on LocalBackupPath, and the update runs by GUID before the local ID is
        /// looked up.
        /// </summary>
        private async Task<IActionResult> UpdateLocalBackupPath(Guid id, LocalBackupPathRequest request)
        {
            if (request == null)
                throw new ValidationException(string.Empty, nameof(request.LocalBackupPath), ApiControllers.Requests.JsonErrorCodes.NOT_PROVIDED);
            request.Validate();

            await _service.UpdateLocalBackupPath(request.LocalBackupPath, id, HttpContext.RequestAborted);
            var localId = await _mapper.GetTaskLocalId(id);
            var taskInformation = await GetTaskInfo(localId);

            return Ok(taskInformation);
        }

        /// <summary>
        /// Reads one task through the list query. Single throws InvalidOperationException if the
        /// service returns zero entries or more than one for the ID.
        /// </summary>
        private async Task<MultiDbTaskAPIGetModel> GetTaskInfo(long localId)
        {
            var taskInformations = await _service.GetMultiDbTasksRO(new List<long> { localId });
            var taskInformation = taskInformations.Single();
            return MultiDbTaskAPIGetModel.FromMultiDbTaskInformation(taskInformation);
        }
    }
}
