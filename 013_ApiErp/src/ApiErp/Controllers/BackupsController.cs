/*
 * Serves the backup-task HTTP endpoints. Each action gets the user facade for the current request
 * from ControllerBase and calls its BackupService, or its MultiDbTaskService for deletion. Read
 * actions pass the service results through ConverterHelper to build the response models. Write
 * actions turn request bodies into DTOs with ToDto before calling the service. Every action
 * carries the BackupsExceptionFilter attribute set on the class.
 */
using System.Threading.Tasks;
using System.Web.Http;
using ApiErp.Exceptions;
using ApiErp.Requests;
using ApiErp.Response;
using AuthServices.BackupService.Response;

namespace ApiErp.Controllers
{
    [BackupsExceptionFilter]
    public class BackupsController : ControllerBase
    {
        /// <summary>
        /// There is no verb attribute here, so Web API infers GET from the method name. The service
        /// returns tasks and schedules together, and ConverterHelper pairs them into the response
        /// list.
        /// </summary>
        [Route(RoutePath.DatabaseBackupTasks)]
        public IHttpActionResult Get()
        {
            var request = Request;
            var serviceFacade = GetServiceFacade(request);
            var tasksAndSchedules = serviceFacade.BackupService.GetBackupTasksAndSchedules();
            var databaseBackupResponses = ConverterHelper.ToDatabaseTasks(serviceFacade, tasksAndSchedules.databaseBackupTasks, tasksAndSchedules.dbSchedules);
            return Ok(databaseBackupResponses);
        }

        /// <summary>
        /// Two DatabaseBackupStatus overloads share one action name and are told apart only by
        /// their routes. This one takes the task id from the {id} path segment.
        /// </summary>
        [HttpGet]
        [Route(RoutePath.GetDatabaseBackupStatus)]
        public async Task<IHttpActionResult> DatabaseBackupStatus(long id)
        {
            var request = Request;
            var serviceFacade = GetServiceFacade(request);
            var backupStatusDto = await serviceFacade.BackupService.GetDatabaseTaskStatus(id);
            var backupStatus = ConverterHelper.ToBackupStatus
                (backupStatusDto.backupOccurence, backupStatusDto.nextRuntime, backupStatusDto.backupId, backupStatusDto.schedule);
            return Ok(backupStatus);
        }

        /// <summary>
        /// This overload finds the task by server and database query values. It then builds the
        /// same status response as the id-based overload.
        /// </summary>
        [HttpGet]
        [Route(RoutePath.GetDatabaseBackupStatusWithQueryParams)]
        public async Task<IHttpActionResult> DatabaseBackupStatus(string server, string database)
        {
            var request = Request;
            var serviceFacade = GetServiceFacade(request);
            var backupStatusDto = await serviceFacade.BackupService.GetDatabaseTaskStatus(server, database);
            var backupStatus = ConverterHelper.ToBackupStatus
                (backupStatusDto.backupOccurence, backupStatusDto.nextRuntime, backupStatusDto.backupId, backupStatusDto.schedule);
            return Ok(backupStatus);
        }

        /// <summary>
        /// No verb attribute is given, so the Delete name prefix makes this a DELETE action. Its
        /// route template binds id from the path.
        /// </summary>
        [Route(RoutePath.DeleteDatabaseBackupTasks)]
        public async Task<IHttpActionResult> Delete(int id)
        {
            var serviceFacade = GetServiceFacade(Request);
            // Passing CancellationToken.None means an aborted request does not cancel the delete.
            await serviceFacade.MultiDbTaskService.DeleteBackupTask(id, System.Threading.CancellationToken.None);
            return Ok();
        }

        [Route(RoutePath.DatabaseBackupTasks)]
        [HttpPost]
        public async Task<IHttpActionResult> Post([FromBody] DatabaseTaskRequestRequest databaseTask)
        {
            var request = Request;
            var serviceFacade = GetServiceFacade(request);
            // backupId is nullable, so the anonymous response object can carry a null backupId.
            long? backupId = await serviceFacade.BackupService.AddMultiDbTaskWithSingleDatabase(databaseTask.ToDto());
            return Ok(new { backupId });
        }
        
        [Route(RoutePath.MultipleDatabaseBackupTasks)]
        [HttpPost]
        public async Task<IHttpActionResult> Post([FromBody] MultiDbTaskRequest multiDbTaskRequest)
        {
            var request = Request;
            var serviceFacade = GetServiceFacade(request);
            MultiDbTaskResponse multiDbTask = await serviceFacade.BackupService.AddMultiDbTask(multiDbTaskRequest.ToDto());
            return Ok(multiDbTask);
        }

        [Route(RoutePath.DatabaseBackupTasks)]
        [HttpPut]
        public async Task<IHttpActionResult> Put([FromBody] ChangeBackupTaskScheduleRequest task)
        {
            var request = Request;
            var serviceFacade = GetServiceFacade(request);
            await serviceFacade.BackupService.ChangeBackupTaskSchedule(task.ToDto());
            return Ok();
        }
    }
}
