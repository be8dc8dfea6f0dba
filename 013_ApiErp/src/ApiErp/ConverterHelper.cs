/*
 * Maps backup-service models onto ERP response objects with LINQ projections. Every schedule goes
 * through the same tag conversion, whether it is looked up from a task's schedule id or passed in
 * directly, so tasks, statuses and schedule lists all name a schedule the same way.
 */
using System.Collections.Generic;
using System.Linq;
using ApiErp.Response;
using AuthServices.UserFacadeInterfaces;
using CoreStructure;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.HighLevelLogic.Schedules;
using ScheduleResponse = ApiErp.Response.ScheduleResponse;

namespace ApiErp
{
    /// <summary>
    /// Turns the backup service's tasks, occurrences and schedules into the ERP API's responses.
    /// Tasks are named by their id on the server, schedules by the tag that requests give
    /// (often, optimal, weekly, or the schedule's id).
    /// </summary>
    public static class ConverterHelper
    {
        /// <summary>
        /// The schedule list is searched linearly for each task, so the cost grows with the number
        /// of tasks times schedules. DatabaseId prefers the remote id and falls back to the backup
        /// task id. ScheduleId becomes 0 when the task has none.
        /// </summary>
        public static List<DatabaseTaskResponse> ToDatabaseTasks(IUserFacade serviceFacade, IList<IDatabaseBackupTask> tasks, List<DbScheduleServiceGetModel> schedules)
        {
            return tasks.Select(task => new DatabaseTaskResponse
            {
                DatabaseId = task.RemoteId ?? task.BackupTaskId,
                ScheduleId = task.ScheduleId ?? 0,
                Name = task.DatabaseName,
                Server = task.Server,
                ScheduleTag = ToScheduleTag(schedules.FirstOrDefault(s => s.Id == task.ScheduleId))
            }).ToList();
        }

        public static BackupStatusResponse ToBackupStatus(IBackupOccurence occurence, System.DateTime? nextRuntime, long backupId, DbScheduleServiceGetModel schedule)
        {
            // Each occurrence field is read through null-conditional access. A null occurrence
            // still gives a response with the backup id, next run time and tag, while status,
            // outcome and times stay null.
            return new BackupStatusResponse
            {
                BackupId = backupId,
                Status = occurence?.Status.ToString(),
                Outcome = occurence?.Outcome.ToString(),
                DetailedStatus = occurence?.DetailedStatus.ToString(),
                StartTime = occurence?.StartTime,
                EndTime = occurence?.EndTime,
                NextRunTime = nextRuntime,
                ScheduleTag = ToScheduleTag(schedule)
            };
        }

        public static List<ScheduleResponse> ToScheduleResponse(List<DbScheduleServiceGetModel> schedules)
        {
            // Descriptions come from the schedule's merged triggers. A trigger whose description
            // comes back null is dropped rather than sent as a null entry.
            return schedules.Select(schedule => new ScheduleResponse
            {
                ScheduleTag = ToScheduleTag(schedule),
                Name = schedule.Name,
                Descriptions = schedule.MergeTriggers()
                    .Select(trigger => new TriggerDescription().GetTriggerDescription(trigger))
                    .Where(description => description != null)
                    .ToArray()
            }).ToList();
        }

        static string ToScheduleTag(DbScheduleServiceGetModel schedule)
        {
            // Switching on the nullable tag sends a null schedule or a null tag to the default
            // branch.
            switch (schedule?.PredefinedScheduleTag)
            {
                case DefaultScheduleApiType.Often:
                case DefaultScheduleApiType.Optimal:
                case DefaultScheduleApiType.Weekly:
                    // A matched case means the schedule is non-null here. The enum name is
                    // lowercased, so Often becomes "often".
                    return schedule.PredefinedScheduleTag.ToString().ToLowerInvariant();
                default:
                    // Any other tag gives the schedule's id as text, such as "12". The result is
                    // null when the schedule or its id is null.
                    return schedule?.Id?.ToString();
            }
        }
    }
}
