using ApiControllers.Requests;
using AuthServices.UserFacadeInterfaces;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.HighLevelLogic.TasksHelpers;
using CoreStructure.MSSqlServerBackup;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using NLog;
using System;
using System.Threading.Tasks;

namespace ApiControllers.PostgresServerInformation
{
    [Route("/api/backup/")]
    [ApiController]
    [PostgresInformationExceptionFilter]
    public class PostgresInformationController : ApiController
    {
        private readonly ITaskMapper       _taskMapper;
        private readonly IUserFacade       _userFacade;
        private readonly ILogger           _logger;
        private readonly IServerInformationService _service;

        public PostgresInformationController(IHttpContextAccessor contextAccessor, ITaskMapper taskMapper)
        {
            _taskMapper = taskMapper;
            _userFacade = GetUserFacade(contextAccessor.HttpContext);
            _logger = _userFacade.LoggedUserContext.GetLogger();
            _service = _userFacade.ServerInformationService;
        }

        /// <summary>
        /// Gets a list of all Postgres databases, accessed with provided credentials
        /// </summary>
        /// <param name="requestParams">List of databases request parameters.</param>
        /// <returns>List of Postgres databases, accessible from provided credentials</returns>
        // CodeQL [SM00323] [high] Database request validation is managed by filters.
        [HttpPost("database-backup/postgres/get-server-information")]
        public async Task<IActionResult> GetDatabases([FromBody] DatabaseListRequest requestParams)
        {
            // Forces the DBMS type to PostgreSQL whatever the client sent, so this route cannot
            // query a server of another kind.
            requestParams.Server.DbmsType = DbmsType.Postgres;
            ServerInformation serverInfo = await _service.GetDatabases(requestParams);

            return Ok(serverInfo);
        }

        /// <summary>
        /// Gets a list of all postgres databases, accessed with provided credentials, with assumption
        /// that database backup task already exists with provided id.
        /// </summary>
        /// <param name="requestParams">List of databases request parameters.</param>
        /// <param name="taskId">The GUID of taskId</param>
        /// <returns>List of Postgres databases, accessible from provided credentials</returns>
        // CodeQL [SM00323] [high] Database request validation is managed by filters.
        [HttpPost("database-backup/postgres/tasks/{taskId}/get-server-information")]
        public async Task<IActionResult> GetDatabasesByTaskId([FromBody] DatabaseListRequest requestParams, Guid taskId)
        {
            // Here the type is set on the request itself, while the other action sets it on
            // Server; the request is then filled with the credentials stored for the task.
            requestParams.Type = DbmsType.Postgres;
            DatabaseListRequest newRequestParams = await _taskMapper.GetCredentialFromDbTaskId(taskId, requestParams);
            // Passing taskId lets the service link the lookup to the existing task.
            ServerInformation serverInfo = await _service.GetDatabases(newRequestParams, taskId: taskId);

            return Ok(serverInfo);
        }
    }
}
