/*
 * Takes a support message and passes it to the log service to send along with the logs. It answers
 * 200 once sending completes.
 */
using System.Threading.Tasks;
using CoreStructure.ApiContracts.ApiRequests.Logs;
using CoreStructure.HighLevelLogic.Logs;
using Microsoft.AspNetCore.Mvc;

namespace ApiControllers
{
  [Route("api")]
  public class LogController : ApiController
  {
    private readonly ILogService _logService;

    public LogController(
      ILogService logService)
    {
      _logService = logService;
    }

    [HttpPost("assistance/ticket")]
    public async Task<IActionResult> SendUserAndApplicationLogs([FromBody] SupportMessageRequest request)
    {
      // Both flags are passed as true. Any exception from SendLogs ends the request before the
      // 200.
      await _logService.SendLogs(request, true, true);
      return Ok();
    }
  }
}
