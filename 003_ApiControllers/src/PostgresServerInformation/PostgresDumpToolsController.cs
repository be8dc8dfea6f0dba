using AuthServices.UserFacadeInterfaces;
using CoreStructure.PostgreSQLBackup;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using NLog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ApiControllers.PostgresServerInformation
{
    /// <summary>
    /// Routes start at the root because of the leading slash and are not placed under a controller
    /// prefix.
    /// </summary>
    [Route("/api/backup/")]
    [ApiController]
    [PostgresDumpToolsExceptionFilter]
    public class PostgresDumpToolsController : ApiController
    {
        private readonly IUserFacade _userFacade;
        private readonly ILogger _logger;
        private readonly IPostgresDumpToolsRepairer _repairer;
        private readonly IPostgresDumpToolsVersionResolver _versionResolver;

        /// <summary>
        /// Logger and services come from the user facade of the current request.
        /// </summary>
        public PostgresDumpToolsController(IHttpContextAccessor httpContextAccessor)
        {
            _userFacade = GetUserFacade(httpContextAccessor.HttpContext);
            _logger = _userFacade.LoggedUserContext.GetLogger();
            _repairer = _userFacade.PostgresDumpToolsRepairer;
            _versionResolver = _userFacade.PostgresDumpToolsVersionResolver;
        }

        /// <summary>
        /// This method reinstalls pg_dump and pg_restore tools on the agent machine,
        /// if they are missing or have an incompatible version.
        /// </summary>
        /// <param name="taskId">The GUID of taskId</param>
        [HttpPost("database-backup/postgres/tasks/{taskId}/reinstall-dump-tools")]
        public async Task<IActionResult> ReinstallDumpTools(Guid taskId, CancellationToken cancellationToken)
        {
            _logger.Info("{message} {taskId}", "Reinstalling PostgreSQL dump tools requested", taskId);

            // The version is resolved from the task first so the tools can be reinstalled to match
            // it; the result is null when the server cannot be reached or rejects the login.
            var targetServerVersion = await _versionResolver.TryResolveTargetServerVersion(taskId, cancellationToken);

            // Failures such as tools in use or a copy error are mapped to status codes by
            // PostgresDumpToolsExceptionFilter.
            await _repairer.ReinstallDumpTools(targetServerVersion, cancellationToken);

            return Ok();
        }
    }
}
