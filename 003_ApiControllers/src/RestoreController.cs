/*
 * Reports the progress of a restore and aborts restores by id. Progress comes from the injected
 * state handler. Cancelling uses services from the current user's facade.
 */
using System.Threading.Tasks;
using AuthServices.UserFacadeInterfaces;
using CoreStructure.HighLevelLogic.RestoreFiles;
using CoreStructure.RestoreServices;
using CoreStructure.RestoreServices.Exceptions;
using CoreStructure.RestoreServices.RestoreState;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace ApiControllers
{
  [Route("api/backup/restores")]
  public class RestoreController : ApiController
  {
    private readonly IHttpContextAccessor _httpContextAccessor;
    private readonly IRestoreProcessStateHandler _restoreProcessStateHandler;
    private readonly IRestoreDbServiceRunner _restoreDbServiceRunner;
    private readonly IFilesRestoreManager _filesRestoreManager;

    public RestoreController(IHttpContextAccessor httpContextAccessor, 
                             IRestoreProcessStateHandler restoreProcessStateHandler)
    {
      _httpContextAccessor = httpContextAccessor;
      _restoreProcessStateHandler = restoreProcessStateHandler;

      var userFacade = GetUserFacade(httpContextAccessor.HttpContext);

      _restoreDbServiceRunner = userFacade.RestoreDbServiceRunner;
      _filesRestoreManager = userFacade.FilesRestoreManager;
    }

    [HttpGet("{restoreId}")]
    public async Task<IActionResult> GetRestoreState(System.Guid restoreId)
    {
      // The state is read from the handler injected into the constructor, not from the user's
      // facade.
      return Ok(_restoreProcessStateHandler.GetProcessState(restoreId));
    }

    [HttpPost("{restoreId}/abort")]
    public async Task<IActionResult> AbortRestore(System.Guid restoreId)
    {
      // A file restore is tried first and a database restore second, and the first cancel that
      // returns true ends the request with 200. For example, an id known only to the database
      // runner gets false here, then true on the next check.
      if (_filesRestoreManager.CancelRestoreFilesTask(restoreId))
        return Ok();

      if (_restoreDbServiceRunner.CancelRestoreTask(restoreId))
        return Ok();

      // When neither service knows the id, the response is 404 with the exception object as its
      // body.
      return NotFound(new RestoreProcessNotFoundException());
    }
  }
}
