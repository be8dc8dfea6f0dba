/*
 * Starts and cancels file restores for the user of the current request. All three helpers come
 * from that user's facade. A restore by restore point first checks that the requested file ids
 * belong to that point, then starts the task and returns its id. A restore by task id first lets
 * the mapper fill in the request from the task.
 */
using System.Threading;
using System.Threading.Tasks;
using AuthServices.UserFacadeInterfaces;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.ApiContracts.ApiResponses;
using CoreStructure.HighLevelLogic.RestoreFiles;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace ApiControllers
{
  [Route("api/backup/file-backup")]
  public class FilesRestoreController : ApiController
  {
    private readonly IUserFacade _userFacade;
    private readonly IFilesRestoreMapper _filesRestoreMapper;
    private readonly IFilesRestoreHelper _filesRestoreHelper;
    private readonly IFilesRestoreManager _filesRestoreManager;

    public FilesRestoreController(IHttpContextAccessor httpContextAccessor)
    {
      _userFacade = GetUserFacade(httpContextAccessor.HttpContext);
      _filesRestoreManager = _userFacade.FilesRestoreManager;
      _filesRestoreMapper = _userFacade.FilesRestoreMapper;
      _filesRestoreHelper = _userFacade.FilesRestoreHelper;
    }

    [HttpPost("tasks/{taskId}/restore-points/{pointId}/restore")]
    public async Task<IActionResult> Restore([FromBody] FilesRestoreRequest restoreRequest, 
                                             System.Guid taskId, long pointId)
    {
      // The check must finish before the restore starts, so ids from a different point are
      // rejected before any work begins. No cancellation token is passed.
      await _filesRestoreHelper.CheckIfRootsBelongToRestorePoint(restoreRequest.FileIds, taskId, pointId, CancellationToken.None);
      var restoreId = await _filesRestoreManager.RunRestoreFilesTask(restoreRequest);
      return Ok(new RestoreResponse {RestoreId = restoreId});
    }

    /// <summary>
    /// pointId is not in this route template, so it binds from the query string.
    /// </summary>
    [HttpPost("tasks/{taskId}/restore")]
    public async Task<IActionResult> RestoreByTaskId([FromBody] FilesRestoreRequest restoreRequest,
                                                     string taskId, long pointId)
    {
      // The mapper changes restoreRequest in place, and the same object is then passed to the
      // restore manager.
      await _filesRestoreMapper.MapFromTaskId(restoreRequest, taskId);
      var restoreId = await _filesRestoreManager.RunRestoreFilesTask(restoreRequest);
      return Ok(new RestoreResponse { RestoreId = restoreId });
    }

    [HttpPost("cancel/{restoreGuid}")]
    public async Task<IActionResult> Cancel(System.Guid restoreGuid)
    {
      // The bool result of the cancel call is not checked, so the endpoint answers 200 even when
      // no restore had that id.
      _filesRestoreManager.CancelRestoreFilesTask(restoreGuid);
      return Ok();
    }
  }
}
