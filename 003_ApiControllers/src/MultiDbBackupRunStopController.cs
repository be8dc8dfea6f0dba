/*
 * Runs, cancels, pauses and resumes backup tasks through the run-tasks controller taken from the
 * user facade of the HTTP context. Running marks the options as multi-database and then turns the
 * per-task run results into exceptions. The cancel, pause and resume endpoints forward the task
 * IDs with a control action and return 200 OK once that call completes.
 */
using System.Threading.Tasks;
using AuthServices.UserFacadeInterfaces;
using CoreStructure;
using CoreStructure.HighLevel.BGSynchronizationManagement.Exceptions;
using CoreStructure.ProtocolndependentControllers;
using CoreStructure.ProtocolndependentControllers.Models;
using CoreStructure.TaskScheduler;
using ApiControllers.ExceptionFilterStuff.ExceptionsFilters;
using MSSqlServerBackup;
using System.Linq;
using System.Data.SQLite;
using SynchDb;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace ApiControllers
{
    [Route("api/backup")]
    [ApiController]
    [MultiDbBackupRunStopControllerFilter]
    public class MultiDbBackupRunStopController : ApiController
    {
        private readonly IRunTasksController _runTasksController;

        public MultiDbBackupRunStopController(IHttpContextAccessor contextAccessor)
        {
            var userFacade = GetUserFacade(contextAccessor.HttpContext);
            _runTasksController = userFacade.RunTasksController;
        }

        [HttpPost("operations/run-tasks")]
        public async Task<IActionResult> RunMultiDbBackup(AllTaskIds request)
        {
            var result = await _runTasksController.RunBackupTasks(request,
                new DBBackupOptions(){ Type = DBBackupOptions.DBBackupType.MultiDb });
            
            // Only the first not-found result is reported. If it carries a multi-task API ID it
            // becomes MultiDbTaskNotFoundException for that ID; otherwise it becomes
            // FileBackupTaskDoesNotExistInBackend. Not-found takes priority, because SQLite
            // execution errors are checked only when no task was missing.
            var notFoundResult = result.RunInfos.FirstOrDefault(x => x.RunResult == TRunResult.TASK_NOT_FOUND_ERROR);
            if (notFoundResult != null)
                if (notFoundResult.MultiTaskApiId.HasValue)
                    throw new MultiDbTaskNotFoundException(notFoundResult.MultiTaskApiId.Value);
                else
                    throw new FileBackupTaskDoesNotExistInBackend();
            var execError = result.RunInfos.FirstOrDefault(x => x.RunResult == TRunResult.SQLITE_EXEC_ERROR);
            if (execError != null)
                throw new SQLiteException();
            // Only the two result kinds above are checked; any other run result still yields 200
            // OK.
            return Ok();
        }

        [HttpPost("operations/cancel-tasks")]
        public async Task<IActionResult> CancelMultiDbBackup(AllTaskIds request)
        {
            await _runTasksController.TaskControlAction(request, TaskControlAction.Cancel);
            return Ok();
        }

        [HttpPost("operations/pause-tasks")]
        public async Task<IActionResult> PauseMultiDbBackup(AllTaskIds request)
        {
            await _runTasksController.TaskControlAction(request, TaskControlAction.Pause);
            return Ok();
        }

        [HttpPost("operations/resume-tasks")]
        public async Task<IActionResult> ResumeMultiDbBackup(AllTaskIds request)
        {
            await _runTasksController.TaskControlAction(request, TaskControlAction.Resume);
            return Ok();
        }
    }
}
