/*
 * Brings a database on a SQL Server instance online. It validates the request, copies the server
 * name and authentication fields into a ServerConnectionInfo, and calls the user facade's online
 * switcher with the request's cancellation token. Exceptions go through
 * SqlServerInformationExceptionFilter.
 */
using ApiControllers.SqlServerInformation;
using AuthServices.UserFacadeInterfaces;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.MSSqlServerBackup;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Threading;
using System.Threading.Tasks;

namespace ApiControllers
{
    [Route("api/backup/database-backup")]
    [ApiController]
    [SqlServerInformationExceptionFilter]
    public class DatabaseBringOnlineController : ApiController
    {
        private readonly IDatabaseOnlineSwitcher _databaseOnlineSwitcher;
        public DatabaseBringOnlineController(IHttpContextAccessor httpContextAccessor)
        {
            IUserFacade userFacade = GetUserFacade(httpContextAccessor.HttpContext);
            _databaseOnlineSwitcher = userFacade.DatabaseOnlineSwitcher;
        }

        [HttpPost("sql-server-backup/set-online")]
        public async Task<IActionResult> SetOnline([FromBody] DbBringOnlineRequest request, CancellationToken cancellationToken)
        {
            // Validation runs before the mapping, which reads Server and Authentication members
            // directly.
            request.Validate(nameof(DbBringOnlineRequest));
            ServerConnectionInfo connectionInfo = MapToServerConnectionInfo(request);

            // The action's CancellationToken parameter is passed on, so a client disconnect can
            // cancel the operation.
            await _databaseOnlineSwitcher.BringOnline(connectionInfo, request.DatabaseName, cancellationToken);
            return Ok();
        }

        private static ServerConnectionInfo MapToServerConnectionInfo(DbBringOnlineRequest request)
        {
            return new ServerConnectionInfo(request.Server.Name, request.Authentication.Type, request.Authentication.Login, request.Authentication.Password);
        }
    }
}
