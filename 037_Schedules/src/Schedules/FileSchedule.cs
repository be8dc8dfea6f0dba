/*
 * A file schedule with one trigger list, created empty. Type always reads FileSchedule, and its
 * setter ignores the value it is given.
 */
using System.Collections.Generic;
using Schedules.AppTriggers;
using Schedules.Enums;

namespace Schedules.Schedules
{
    public class FileSchedule : Schedule
    {
        public List<Trigger> Triggers { get; set; }

        public override ScheduleType Type
        {
            get => ScheduleType.FileSchedule;
            set => base.Type = ScheduleType.FileSchedule;
        }

        public FileSchedule()
        {
            Triggers = new List<Trigger>();
        }
    }
}
