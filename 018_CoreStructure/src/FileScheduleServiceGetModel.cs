/*
 * Copies a file schedule's triggers, id, name and flags into a new instance carrying an API id.
 * HasPredefinedName and PredefinedScheduleTag keep their defaults unless assigned later.
 */
using System;
using CoreStructure.HighLevelLogic.Schedules;

namespace CoreStructure
{
    public class FileScheduleServiceGetModel : Schedules.Schedules.FileSchedule
    {
        public Guid ApiId { get; set; }

        public bool HasPredefinedName { get; set; }

        public DefaultScheduleApiType? PredefinedScheduleTag { get; set; }

        public FileScheduleServiceGetModel(Schedules.Schedules.FileSchedule schedule, Guid apiId)
        {
            ApiId = apiId;
            Triggers = schedule.Triggers;

            Id = schedule.Id;
            Name = schedule.Name;
            RunTaskAfterBreak = schedule.RunTaskAfterBreak;
            IsAdvancedSchedule = schedule.IsAdvancedSchedule;
        }
    }
}
