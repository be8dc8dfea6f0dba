/*
 * Exposes SQL Server discovery under /api/backup/: it lists server names, and lists the databases
 * on a server using either credentials from the request or those stored for an existing task. Its
 * constructor takes the user facade from the current HttpContext, and both its logger and its
 * server-information service come from that facade. Exceptions from its actions go through
 * SqlServerInformationExceptionFilter, which maps them to status codes and error bodies.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ApiControllers.ExceptionFilterStuff;
using ApiControllers.Requests;
using ApiControllers.Responses;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.HighLevelLogic.TasksHelpers;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using NLog;
using AuthServices.UserFacadeInterfaces;
using CoreStructure.MSSqlServerBackup;

namespace ApiControllers.SqlServerInformation
{
    [Route("/api/backup/")]
    [ApiController]
    [SqlServerInformationExceptionFilter]
    public class SqlServerInformationController : ApiController
    {
        private readonly ITaskMapper _taskMapper;

        private readonly IServerInformationService _service;

        private readonly IUserFacade _userFacade;
        private readonly ILogger _logger;

        public SqlServerInformationController(IHttpContextAccessor contextAccessor, ITaskMapper taskMapper)
        {
            _taskMapper = taskMapper;
            // _logger and _service both come from this facade, so a facade must be available for
            // the request when the controller is created.
            _userFacade = GetUserFacade(contextAccessor.HttpContext);
            _logger = _userFacade.LoggedUserContext.GetLogger();
            _service = _userFacade.ServerInformationService;
        }

        [HttpGet("sql-server/servers")]
        public IActionResult GetSqlServerNames([FromQuery] bool forceFetch = false)
        {
            // forceFetch comes from the query string and is false when absent; its effect is
            // decided by the service.
            var serverNames = _service.GetServerNames(forceFetch);
            _logger.Info("{message} {serverNames}", "Fetched server names", serverNames);
            // Each name is wrapped in an object with a Name member.
            return Ok(serverNames.Select(serverName => new { Name = serverName }));
        }

        [HttpPost("database-backup/sql-server-backup/get-server-information")]
        public async Task<IActionResult> GetDatabases([FromBody] DatabaseListRequest requestParams)
        {
            ServerInformation serverInfo = await _service.GetDatabases(requestParams, false, null);
            return Ok(serverInfo);
        }

        [HttpPost("database-backup/sql-server-backup/tasks/{taskId}/get-server-information")]
        public async Task<IActionResult> GetDatabasesByTaskId([FromBody] DatabaseListRequest requestParams, Guid taskId)
        {
            // Overrides whatever type the client sent before the stored task credentials are
            // merged in.
            requestParams.Type = DbmsType.SqlServer;
            var newRequestParams = await _taskMapper.GetCredentialFromDbTaskId(taskId, requestParams);
            // Unlike GetDatabases, which passes null, this passes the task id to the service.
            ServerInformation serverInfo = await _service.GetDatabases(newRequestParams, false, taskId);
            return Ok(serverInfo);
        }
    }
}
