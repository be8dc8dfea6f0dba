/*
 * Lists, adds, updates and removes file backup and network-location backup tasks, and checks
 * network connections. The backups manager comes from the facade of the current request's user.
 * Exceptions from these actions go through FileBackupAddBackupFilter, which turns known failures
 * into 400 responses. Routes that begin with "/" ignore the class prefix api/backup/files, so most
 * actions live under /api/backup/file-backup.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using AuthServices.UserFacadeInterfaces;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.ApiContracts.ApiRequests.FileBackup;
using CoreStructure.HighLevelLogic;
using CoreStructure.HighLevelLogic.TasksHelpers;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace ApiControllers
{
  [Route("api/backup/files")]
  [FileBackupAddBackupFilter]
  public class FilesBackupController : ApiController
  {
    private readonly ITaskMapper _taskMapper;
    private readonly IUserFacade _userFacade;
    private readonly IBackupsManager _backupsManager;

    public FilesBackupController(
      IHttpContextAccessor httpContextAccessor,
      ITaskMapper taskMapper)
    {
      _taskMapper = taskMapper;

      _userFacade = GetUserFacade(httpContextAccessor.HttpContext);
      _backupsManager = _userFacade.BackupsManager;
    }

    [HttpGet("{id}")]
    public IActionResult GetFileBackup(Guid id)
    {
      // The lookup is awaited synchronously, and the task object is serialised as returned.
      var task = _backupsManager.GetFileBackup(id).GetAwaiter().GetResult();

      return new JsonResult(task);
    }

    [HttpGet]
    public async Task<IActionResult> GetFileBackups()
    {
      var result = await _backupsManager.GetFileBackups();
      return new JsonResult(result);
    }

    [HttpPatch("/api/backup/file-backup/local-file-backup/tasks/{multiFileTaskId}")]
    public async Task<IActionResult> UpdateFileBackup(
      [FromBody] AddFileBackupApiModel request, Guid multiFileTaskId)
    {
      // The request is validated before any path is checked on disk.
      request.Validate();

      // Each path must exist on this machine, as a file or as a directory. For the paths "C:\a"
      // and "C:\gone", where only the first exists, the loop throws on "C:\gone", and the filter
      // answers 400 naming that path. No update runs in that case.
      foreach (var filePath in request.Scope.Paths
                                      .Where(filePath => !System.IO.File.Exists(filePath) && !Directory.Exists(filePath)))
      {
        throw new FileDoesNotExistOnLocalPathException(filePath);
      }

      var result = await _backupsManager.UpdateFileBackup(request, multiFileTaskId);
      return new JsonResult(result);
    }

    [HttpPost("/api/backup/file-backup/network-location-backup/tasks")]
    public async Task<IActionResult> AddNetworkFileBackup([FromBody] AddNetworkLocationApiRequest request)
    {
      var result = await _backupsManager.AddNetworkLocationBackup(request);

      return new JsonResult(result);
    }

    [HttpPatch("/api/backup/file-backup/network-location-backup/tasks/{multiFileTaskId}")]
    public async Task<IActionResult> UpdateNetworkFileBackup([FromBody] AddNetworkLocationApiRequest request, 
                                                             Guid multiFileTaskId)
    {
      var result = await _backupsManager.UpdateNetworkLocationBackup(request, multiFileTaskId);

      return new JsonResult(result);
    }

    [HttpPost("/api/backup/file-backup/network-location-backup/tasks/{multiFileTaskId}/verify-connection")]
    public async Task<IActionResult> CheckConnectionById(
      [FromBody] VerifyConnectionRequest request,
      Guid multiFileTaskId)
    {
      // The task id is used to look up the stored credentials, which are merged with the request
      // before the connection check.
      var newRequest = await _taskMapper.GetCredentialFromFileTaskId(multiFileTaskId, request);
      // Nothing is returned from the check; any exception it throws goes through the class filter,
      // and otherwise the response is 200.
      _backupsManager.CheckConnection(newRequest);
      return Ok();
    }

    [HttpPost("/api/backup/file-backup/network-location-backup/verify-connection")]
    public IActionResult CheckConnection(
      [FromBody] VerifyConnectionRequest request)
    {
      _backupsManager.CheckConnection(request);
      return Ok();
    }

    [HttpDelete]
    public async Task<IActionResult> RemoveFileBackup([FromBody] RemoveFileBackupRequest request)
    {
      // The ids are taken from the JSON body, because the DELETE route has no id segment.
      await _backupsManager.RemoveFileBackup(request.BackupIds);

      return Ok();
    }
  }
}
