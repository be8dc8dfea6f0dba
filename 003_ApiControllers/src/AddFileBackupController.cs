/*
 * Accepts a new file backup task over HTTP, checks that every requested path exists on the local
 * machine, and hands the request to the current user's backups manager, returning the manager's
 * result as JSON. The user facade is taken from the request's HTTP context when the controller is
 * constructed, so each instance is bound to that request's user.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CoreStructure.ApiContracts.ApiResponses;
using Helpers.Paths;
using AuthServices.UserFacadeInterfaces;
using CoreStructure.HighLevelLogic;
using CoreStructure.ApiContracts.ApiRequests;
using ApiControllers.ExceptionFilterStuff.ExceptionsFilters;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace ApiControllers
{
    [Route("api/backup/files")]
    [FileBackupAddBackupFilter]
    public class AddFileBackupController : ApiController
    {
        private readonly IUserFacade _userFacade;
        private readonly IBackupsManager _backupsManager;

        public AddFileBackupController(IHttpContextAccessor httpContextAccessor)
        {
            _userFacade = GetUserFacade(httpContextAccessor.HttpContext);
            _backupsManager = _userFacade.BackupsManager;
        }

        [HttpPost("/api/backup/file-backup/local-file-backup/tasks")]
        public async Task<IActionResult> AddFileBackup([FromBody] AddFileBackupApiModel request)
        {
            // Validate runs before any disk check. The loop below then throws
            // FileDoesNotExistOnLocalPathException for the first path that is missing once the
            // long-path prefix is added, and nothing reaches the backups manager.
            request.Validate();

            // проверяем что все пути существуют
            foreach (var filePath in request.Scope.Paths.Where(filePath => DoDirectoryOrFileNotExist(PathPrefixer.AddLongPathPrefixIfNeeded(filePath))))
                throw new FileDoesNotExistOnLocalPathException(filePath);

            var response = await _backupsManager.AddFileBackup(request);

            return new JsonResult(response);
        }

        private static bool DoDirectoryOrFileNotExist(string filePath)
        {
            // True only when the path is neither an existing file nor an existing directory, so
            // either kind passes.
            return !System.IO.File.Exists(filePath) && !Directory.Exists(filePath);
        }
    }
}
