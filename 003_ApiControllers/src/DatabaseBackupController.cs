/*
 * Exposes HTTP endpoints to list, add, update and remove single-database backup tasks. Each
 * handler delegates to the backup service taken from the user facade in the constructor. Add and
 * update first validate the request, then map it into the service model through ToServiceModel.
 * Listing and add return the service's result as JSON, while update and remove answer with a bare
 * 200.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using AuthServices.UserFacadeInterfaces;
using CoreStructure;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.ApiContracts.ApiResponses;
using CoreStructure.HighLevelLogic;

namespace ApiControllers
{
    [Route("api/backup/database")]
    public class DatabaseBackupController : ApiController
    {
        private readonly IUserFacade _userFacade;
        private readonly ISingleDbBackupService _databaseBackupManager;

        /// <summary>
        /// The user facade, and with it the backup service, is resolved from the current request's
        /// HttpContext when the controller is built.
        /// </summary>
        public DatabaseBackupController(IHttpContextAccessor htpContextAccessor)
        {
            _userFacade = GetUserFacade(htpContextAccessor.HttpContext);
            _databaseBackupManager = _userFacade.DatabaseBackupManager;
        }

        [HttpGet("all")]
        public IActionResult GetBackupTasks()
        {
            return new JsonResult(_databaseBackupManager.GetBackupTasks());
        }

        [HttpPost("add")]
        public IActionResult AddBackupTask([FromBody] DbBackupRequest backupRequest)
        {
            // Validate must run before mapping, because ToServiceModel reads ScheduleId.Value,
            // which throws when the id is absent.
            backupRequest.Validate();
            return new JsonResult(_databaseBackupManager.AddBackupTask(ToServiceModel(backupRequest)));
        }

        [HttpPut("update")]
        public async Task<IActionResult> UpdateBackupTask([FromBody] DbBackupRequest backupRequest)
        {
            backupRequest.Validate();
            await _databaseBackupManager.UpdateBackupTask(ToServiceModel(backupRequest));
            return Ok();
        }

        /// <summary>
        /// The route value is the task's remote id, and it is passed to the service unchanged.
        /// </summary>
        [HttpDelete("{backupTaskRemoteId}")]
        public async Task<IActionResult> RemoveBackupTask(long backupTaskRemoteId)
        {
            await _databaseBackupManager.RemoveBackupTask(backupTaskRemoteId);
            return Ok();
        }

        /// <summary>
        /// The service takes the request's fields in its own model; Validate has made sure that
        /// the schedule id is there.
        /// </summary>
        private static SingleDbBackupServiceModel ToServiceModel(DbBackupRequest request)
        {
            // Only the authentication type is nested, inside a new AuthenticationInfo; every other
            // field copies across under the same name.
            return new SingleDbBackupServiceModel(request.ScheduleId.Value)
            {
                ServerName = request.ServerName,
                DatabaseName = request.DatabaseName,
                MaxIncrementalBackups = request.MaxIncrementalBackups,
                PackagesCompression = request.PackagesCompression,
                Encryption = request.Encryption,
                RemoteId = request.RemoteId,
                Authentication = new SingleDbBackupServiceModel.AuthenticationInfo { AuthenticationType = request.AuthenticationType },
                DatabaseUserName = request.DatabaseUserName,
                DatabaseUserPassword = request.DatabaseUserPassword
            };
        }
    }
}
