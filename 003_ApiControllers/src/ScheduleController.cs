/*
 * Exposes HTTP endpoints under api/backup for reading, creating, editing and deleting file and
 * database backup schedules, listing a schedule's tasks, and starting a scheduled action. The
 * constructor takes two services from a facade built from the current request, and every action
 * delegates to them. Write endpoints read the stored model back after the change and wrap it, with
 * the count of its tasks, in a response object. The SQL Server and Postgres endpoints share two
 * private helpers that differ only in the schedule type passed in. Exceptions from any action go
 * through ScheduleExceptionFilter, which maps known schedule errors to 400, 404 or 409.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ApiControllers.ExceptionFilterStuff;
using ApiControllers.ExceptionFilterStuff.ExceptionTypes;
using ApiControllers.Requests;
using ApiControllers.SqlServerInformation;
using AuthServices.UserFacadeInterfaces;
using CoreStructure;
using CoreStructure.HighLevelLogic.Schedules;
using CoreStructure.TaskScheduler;
using CoreStructure.TaskScheduler.Enums;
using CoreStructure.TaskScheduler.Exceptions;
using HighLevel.Managers.Exceptions;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Schedules.Enums;
using Schedules.Schedules;
using FileSchedule = Schedules.Schedules.FileSchedule;
using ScheduleType = Schedules.Enums.ScheduleType;
using TaskScheduleType = CoreStructure.TaskScheduler.ScheduleType;

namespace ApiControllers
{
    
    /// <summary>
    /// The filter attribute on the class covers every action below, so the actions catch nothing
    /// themselves and let service exceptions propagate to it.
    /// </summary>
    [ScheduleExceptionFilter]
    [Route("api/backup")]
    public class ScheduleController: ApiController
    {
        private readonly IScheduleService _scheduleService;
        private readonly IScheduleActionsManager _scheduleActionsManager;

        /// <summary>
        /// Both services come from one facade obtained from the current HttpContext at
        /// construction, and the controller keeps no other state, so each action relies only on
        /// these two references.
        /// </summary>
        public ScheduleController(IHttpContextAccessor httpContextAccessor)
        {
            var userFacade = GetUserFacade(httpContextAccessor.HttpContext);
            _scheduleService = userFacade.ScheduleService;
            _scheduleActionsManager = userFacade.ScheduleActionsManager;
        }
        
        [HttpGet]
        [Route("file-backup/schedules/{id}")]
        public IActionResult GetFileSchedule(Guid id)
        {
            // The route Guid is first translated by GetFileScheduleId, and the model lookup uses
            // the translated id; if either call throws DbOrFileScheduleNotFoundException, the
            // filter answers 404.
            var localId = _scheduleService.GetFileScheduleId(id);
            var schedule = _scheduleService.GetFileScheduleModel(localId);
            // Only a model with an Id is wrapped together with its task count; when Id is null the
            // bare model is serialized instead, so the response shape differs between the two
            // cases.
            if (schedule.Id != null)
            {
                var actionsCount = _scheduleService.GetTasksForSchedule(schedule.Id.Value).Count;
                var fileResponse = new FileScheduleResponse(schedule, actionsCount);
                return new JsonResult(fileResponse);
            }
                
            return new JsonResult(schedule);
        }

        [HttpGet]
        [Route("file-backup/schedules")]
        public IActionResult GetFileSchedules()
        {
            var schedules = _scheduleService.GetFileSchedules();
            var dbResponses = new List<FileScheduleResponse>();
            foreach (var schedule in schedules)
            {
                // Schedules without an Id are left out, so the result can be shorter than what
                // GetFileSchedules returned; an empty source gives an empty JSON array.
                if (schedule.Id != null)
                {
                    // This list counts tasks through GetFileTasksCount, while the single-schedule
                    // and write endpoints count the results of GetTasksForSchedule.
                    var actionsCount = _scheduleService.GetFileTasksCount(schedule.Id.Value);
                    var fileResponse = new FileScheduleResponse(schedule, actionsCount);
                    dbResponses.Add(fileResponse);
                }
            }

            return new JsonResult(dbResponses);
        }

        [HttpPost]
        [Route("file-backup/schedules")]
        public async Task<IActionResult> AddFileSchedule([FromBody]FileSchedule schedule)
        {
            // New file schedules are always registered as normal (user-made) task schedules; the
            // request cannot choose another task schedule type.
            var scheduleId = await _scheduleService.AddFileSchedule(schedule, TaskScheduleType.Normal);
            // The schedule is read back by the id AddFileSchedule returned, so the response
            // reflects stored values; Id.Value throws InvalidOperationException if that model has
            // no Id, and the filter hands that to base.ProcessException.
            var scheduleModel = _scheduleService.GetFileScheduleModel(scheduleId);
            var actionsCount = _scheduleService.GetTasksForSchedule(scheduleModel.Id.Value).Count;
            var fileResponse = new FileScheduleResponse(scheduleModel, actionsCount);
            return new JsonResult(fileResponse);
        }

        [HttpPut]
        [Route("file-backup/schedules/{id}")]
        public async Task<IActionResult> EditFileSchedule([FromBody]FileScheduleRequest scheduleRequest, Guid id)
        {
            // Only the triggers, the run-after-break flag and the advanced flag come from the
            // request; Name and Id are filled in below from the request or from the stored
            // schedule.
            var schedule = new FileSchedule
            {
                Triggers = scheduleRequest.Triggers,
                RunTaskAfterBreak = scheduleRequest.RunTaskAfterBreak,
                IsAdvancedSchedule = scheduleRequest.IsAdvancedSchedule
            };

            // newDefaultName tells EditFileSchedule whether the caller supplied a name: a request
            // Name of "Nightly" sets it to true, while a null or empty Name keeps the stored name
            // and leaves it false.
            var newDefaultName = false;
            var actualScheduleId = _scheduleService.GetFileScheduleId(id);
            var actualSchedule = _scheduleService.GetFileScheduleModel(actualScheduleId);

            if (!string.IsNullOrEmpty(scheduleRequest.Name))
            {
                schedule.Name = scheduleRequest.Name;
                newDefaultName = true;
            }
            else
            {
                schedule.Name = actualSchedule.Name;
            }
            
            // Copying the stored Id makes the edit target the existing schedule; EditFileSchedule
            // also receives the route Guid.
            schedule.Id = actualSchedule.Id;
            
            var scheduleId = await _scheduleService.EditFileSchedule(schedule, newDefaultName, id);

            var scheduleModel = _scheduleService.GetFileScheduleModel(scheduleId);
            var actionsCount = _scheduleService.GetTasksForSchedule(scheduleModel.Id.Value).Count;
            var fileResponse = new FileScheduleResponse(scheduleModel, actionsCount);
            return new JsonResult(fileResponse);
        }

        [HttpDelete]
        [Route("file-backup/schedules/{id}")]
        public async Task<IActionResult> DeleteFileSchedule(Guid id)
        {
            // The local delete finishes before the backend delete is awaited, so if
            // DeleteFileScheduleBackend throws, the local call has already run and the error goes
            // out through the filter. A successful response carries the value returned by the
            // local delete.
            var localId = _scheduleService.GetFileScheduleId(id);
            var scheduleId = _scheduleService.DeleteFileSchedule(localId);
            await _scheduleService.DeleteFileScheduleBackend(id);
            return Ok(scheduleId);
        }

        [HttpGet]
        [Route("database-backup/schedules/{id}")]
        public IActionResult GetDbSchedule(Guid id)
        {
            var localId = _scheduleService.GetDbScheduleId(id);
            var schedule = _scheduleService.GetDbSchedule(localId);
            // As with file schedules, a model with a null Id is returned bare rather than wrapped
            // with a task count.
            if (schedule.Id != null)
            {
                var actionsCount = _scheduleService.GetTasksForSchedule(schedule.Id.Value).Count;
                var dbResponse = new DatabaseScheduleResponse(schedule, actionsCount);
                return new JsonResult(dbResponse);
            }
                
            return new JsonResult(schedule);
        }

        [HttpGet]
        [Route("database-backup/schedules")]
        public IActionResult GetDbSchedules()
        {
            var schedules = _scheduleService.GetDbSchedules();
            var dbResponses = new List<DatabaseScheduleResponse>();
            foreach (var schedule in schedules)
            {
                if (schedule.Id != null)
                {
                    // Unlike the file list, the database list counts tasks through
                    // GetTasksForSchedule.
                    var actionsCount = _scheduleService.GetTasksForSchedule(schedule.Id.Value).Count;
                    var dbResponse = new DatabaseScheduleResponse(schedule, actionsCount);
                    dbResponses.Add(dbResponse);
                }
            }

            return new JsonResult(dbResponses);
        }

        [HttpPost]
        [Route("database-backup/sql-server/schedules")]
        public async Task<IActionResult> AddSqlServerSchedule([FromBody]DatabaseSchedule schedule)
        {
            // The Type sent in the body is overwritten, so this route always stores
            // ScheduleType.DatabaseSchedule and the Postgres route always
            // ScheduleType.PostgresSchedule, whatever the client sent.
            schedule.Type = ScheduleType.DatabaseSchedule;
            var responseSchedule = await AddDatabaseScheduleInternal(schedule, NewScheduleType.DbSchedule);
            return new JsonResult(responseSchedule);
        }
        
        [HttpPost]
        [Route("database-backup/postgres/schedules")]
        public async Task<IActionResult> AddPostgresSchedule([FromBody]DatabaseSchedule schedule)
        {
            schedule.Type = ScheduleType.PostgresSchedule;
            var responseSchedule = await AddDatabaseScheduleInternal(schedule, NewScheduleType.PostgresSchedule);
            return new JsonResult(responseSchedule);
        }

        [HttpPut]
        [Route("database-backup/sql-server/schedules/{id}")]
        public async Task<IActionResult> EditSqlServerSchedule([FromBody]DatabaseScheduleRequest scheduleRequest, Guid id)
        {
            // The two edit routes differ only in the NewScheduleType handed on, which
            // EditDbScheduleInternal turns into the schedule's Type.
            var responseSchedule = await EditDbScheduleInternal(scheduleRequest, id, NewScheduleType.DbSchedule);
            return new JsonResult(responseSchedule);
        }

        [HttpPut]
        [Route("database-backup/postgres/schedules/{id}")]
        public async Task<IActionResult> EditPostgresSchedule([FromBody]DatabaseScheduleRequest scheduleRequest, Guid id)
        {
            var responseSchedule = await EditDbScheduleInternal(scheduleRequest, id, NewScheduleType.PostgresSchedule);
            return new JsonResult(responseSchedule);
        }


        [HttpDelete]
        [Route("database-backup/schedules/{id}")]
        public async Task<IActionResult> DeleteDbSchedule(Guid id)
        {
            // Both database delete routes resolve the id and delete locally in the same way; only
            // the backend call differs, DeleteDbScheduleBackend here and
            // DeletePostgeSqlDbScheduleBackend in the route below.
            var localId = _scheduleService.GetDbScheduleId(id);
            var scheduleId = _scheduleService.DeleteDbSchedule(localId);
            await _scheduleService.DeleteDbScheduleBackend(id);
            return Ok(scheduleId);
        }

        [HttpDelete]
        [Route("database-backup/postgre-sql-backup/schedules/{id}")]
        public async Task<IActionResult> DeletePostgeSqlDbSchedule(Guid id)
        {
            var localId = _scheduleService.GetDbScheduleId(id);
            var scheduleId = _scheduleService.DeleteDbSchedule(localId);
            await _scheduleService.DeletePostgeSqlDbScheduleBackend(id);
            return Ok(scheduleId);
        }

        [HttpGet]
        [Route("schedules/{id}/tasks")]
        public IActionResult GetTasksForSchedule(Guid id)
        {
            // The Guid is resolved through GetScheduleIdByApiId rather than a file- or
            // database-specific lookup, and the task collection itself is returned rather than its
            // count.
            var scheduleId = _scheduleService.GetScheduleIdByApiId(id);
            var tasks = _scheduleService.GetTasksForSchedule(scheduleId);
            return Ok(tasks);
        }

        [HttpPost]
        [Route("schedules/run")]
        public IActionResult RunFromSchedule([FromBody]string parameters)
        {
            // The value handed on is read from HttpContext.Items["scheduleParams"], which must be
            // set earlier in the request pipeline; the as cast yields null when that entry is
            // missing or is not a string. An empty 200 follows once the call returns.
            _scheduleActionsManager.RunActionFromSchedule(HttpContext.Items["scheduleParams"] as string);
            return Ok();
        }

        private async Task<DatabaseScheduleResponse> AddDatabaseScheduleInternal(DatabaseSchedule schedule, NewScheduleType newScheduleType)
        {
            // Database schedules are registered as normal (user-made) task schedules, with the
            // database kind passed separately as newScheduleType.
            var scheduleId = await _scheduleService.AddDbSchedule(schedule, newScheduleType, TaskScheduleType.Normal);
            // As in the file endpoints, the response is rebuilt from the model stored under the
            // returned id, and Id.Value throws if that model has no Id.
            var scheduleModel = _scheduleService.GetDbSchedule(scheduleId);
            var actionsCount = _scheduleService.GetTasksForSchedule(scheduleModel.Id.Value).Count;
            return new DatabaseScheduleResponse(scheduleModel, actionsCount);
        }

        private async Task<DatabaseScheduleResponse> EditDbScheduleInternal(DatabaseScheduleRequest scheduleRequest, Guid id, NewScheduleType newScheduleType)
        {
            // Type is derived from newScheduleType: PostgresSchedule gives
            // ScheduleType.PostgresSchedule, and any other value, such as DbSchedule, gives
            // ScheduleType.DatabaseSchedule.
            var schedule = new DatabaseSchedule
            {
                Type = newScheduleType == NewScheduleType.PostgresSchedule ? ScheduleType.PostgresSchedule : ScheduleType.DatabaseSchedule,
                AlternatingBackupDifferentialCopies = scheduleRequest.AlternatingBackupDifferentialCopies,
                AlternatingBackupTriggers = scheduleRequest.AlternatingBackupTriggers,
                DifferentialBackupTriggers = scheduleRequest.DifferentialBackupTriggers,
                FullBackupTriggers = scheduleRequest.FullBackupTriggers,
                TransactionalBackupTriggers = scheduleRequest.TransactionalBackupTriggers,
                RunTaskAfterBreak = scheduleRequest.RunTaskAfterBreak,
                IsAdvancedSchedule = scheduleRequest.IsAdvancedSchedule
            };

            var actualScheduleId = _scheduleService.GetDbScheduleId(id);
            var actualSchedule = _scheduleService.GetDbSchedule(actualScheduleId);
            // Name handling matches EditFileSchedule: a non-empty request name replaces the stored
            // one and sets newDefaultName to true, otherwise the stored name is kept and the flag
            // stays false.
            var newDefaultName = false;
            
            if (!string.IsNullOrEmpty(scheduleRequest.Name))
            {
                schedule.Name = scheduleRequest.Name;
                newDefaultName = true;
            }
            else
            {
                schedule.Name = actualSchedule.Name;
            }
            
            // The stored Id ties the edit to the existing schedule, while the route Guid is passed
            // to EditDbSchedule as well.
            schedule.Id = actualSchedule.Id;
            var scheduleId = await _scheduleService.EditDbSchedule(schedule, newDefaultName, id);
            var scheduleModel = _scheduleService.GetDbSchedule(scheduleId);
            var actionsCount = _scheduleService.GetTasksForSchedule(scheduleModel.Id.Value).Count;
            return new DatabaseScheduleResponse(scheduleModel, actionsCount);
        }
    }

    internal class ScheduleExceptionFilter : AgentExceptionFilterBase
    {
        protected override ErrorResponseInformation ProcessException(ExceptionContext context)
        {
            // Exceptions are matched by type: ArgumentOutOfRangeException and BadRequestException
            // give 400 InvalidRequest, DbOrFileScheduleNotFoundException gives 404
            // ScheduleNotFound, and ScheduleNameAlreadyExistsException gives 409
            // DuplicateScheduleName. Type patterns also match subclasses, so a subclass of any of
            // these gets the same status.
            switch (context.Exception)
            {
                case ArgumentOutOfRangeException _:
                case BadRequestException _:
                    return new ErrorResponseInformation(400, new SpecificErrorResponse(ApiResponseTypes.InvalidRequest));
                case DbOrFileScheduleNotFoundException _:
                    return new ErrorResponseInformation(404, new SpecificErrorResponse(
                        ApiResponseTypes.ItemNotFound,
                        ApiResponseSubtypes.ScheduleNotFound));
                case ScheduleNameAlreadyExistsException _:
                    return new ErrorResponseInformation(409, new SpecificErrorResponse(ApiResponseTypes.ItemAlreadyExists,
                        ApiResponseSubtypes.DuplicateScheduleName));
            }
            
            // Every exception not matched above falls through to the base class's handling.
            return base.ProcessException(context);
        }
    }
}
