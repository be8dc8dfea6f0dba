/*
 * Exposes HTTP endpoints that start and cancel file download tasks for the user of the current
 * request. The constructor gets that user's facade from the request context and keeps its download
 * manager. Both start endpoints reject a null body or invalid model state with 400, then return
 * the id from RunDownloadTask. The client uses that id for a later cancel.
 */
using System.Threading.Tasks;
using AuthServices.UserFacadeInterfaces;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.ApiContracts.ApiResponses;
using CoreStructure.HighLevelLogic.RestoreFiles;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace ApiControllers
{
  [Route("api/download-files")]
  public class FileDownloadController : ApiController
  {
    private readonly IFilesDownloadManager _filesDownloadManager;

    public FileDownloadController(IHttpContextAccessor httpContextAccessor)
    {
      var userFacade = GetUserFacade(httpContextAccessor.HttpContext);

      _filesDownloadManager = userFacade.FilesDownloadManager;
    }

    [HttpPost]
    public async Task<IActionResult> Download([FromBody] FilesDownloadRequest downloadRequest)
    {
      // An empty or unreadable body can bind to null, so the method checks for it before reading
      // the model.
      if (downloadRequest is null)
      {
        return BadRequest("Download request cannot be null");
      }

      if (!ModelState.IsValid)
      {
        return BadRequest(ModelState);
      }

      var downloadId = await _filesDownloadManager.RunDownloadTask(downloadRequest);

      return Ok(new DownloadResponse {DownloadId = downloadId});
    }

    [HttpPost("conflicted")]
    public async Task<IActionResult> DownloadWithConflictResolution(
      [FromBody] FilesDownloadConflictResolutionRequest downloadRequest)
    {
      if (downloadRequest is null)
      {
        return BadRequest("Download request cannot be null");
      }

      if (!ModelState.IsValid)
      {
        return BadRequest(ModelState);
      }

      // This overload takes the request that carries conflict-resolution choices. The id comes
      // back in the same DownloadResponse shape as a plain download.
      var downloadId = await _filesDownloadManager.RunDownloadTask(downloadRequest);

      return Ok(new DownloadResponse {DownloadId = downloadId});
    }

    [HttpPost("cancel/{downloadGuid}")]
    public async Task<IActionResult> Cancel(System.Guid downloadGuid)
    {
      // Guid.Empty is what binding gives for an all-zero route value, and it can never name a real
      // task.
      if (downloadGuid == System.Guid.Empty)
      {
        return BadRequest("Download GUID cannot be empty");
      }

      // The result of the cancel call is not checked, so the endpoint answers 200 even when no
      // task had that id.
      _filesDownloadManager.CancelDownloadFilesTask(downloadGuid);

      return Ok();
    }
  }
}
