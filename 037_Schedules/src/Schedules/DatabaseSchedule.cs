/*
 * A database backup schedule with separate trigger lists for full, differential, alternating and
 * transactional backups, all created empty so none starts as null. MergeTriggers joins them for
 * validation, and the Type setter restricts the type to Postgres or general database.
 */
using System.Collections.Generic;
using Schedules.AppTriggers;
using Schedules.Enums;

namespace Schedules.Schedules
{
    public class DatabaseSchedule : Schedule
    {
        public int AlternatingBackupDifferentialCopies { get; set; }

        public List<Trigger> FullBackupTriggers { get; set; }

        public List<Trigger> DifferentialBackupTriggers { get; set; }

        public List<Trigger> AlternatingBackupTriggers { get; set; }

        public List<Trigger> TransactionalBackupTriggers { get; set; }

        public override ScheduleType Type
        {
            get => base.Type;
            // Any value other than PostgresSchedule is stored as DatabaseSchedule; for example,
            // assigning FileSchedule gives DatabaseSchedule.
            set => base.Type = value == ScheduleType.PostgresSchedule ? value : ScheduleType.DatabaseSchedule;
        }

        public DatabaseSchedule()
        {
            FullBackupTriggers = new List<Trigger>();
            DifferentialBackupTriggers = new List<Trigger>();
            AlternatingBackupTriggers = new List<Trigger>();
            TransactionalBackupTriggers = new List<Trigger>();
        }

        /// <summary>
        /// Builds a new list on each call in full, differential, alternating, transactional order,
        /// so adding to the result leaves the four lists untouched.
        /// </summary>
        public List<Trigger> MergeTriggers()
        {
            var triggers = new List<Trigger>();
            
            triggers.AddRange(FullBackupTriggers);
            triggers.AddRange(DifferentialBackupTriggers);
            triggers.AddRange(AlternatingBackupTriggers);
            triggers.AddRange(TransactionalBackupTriggers);

            return triggers;
        }
    }
}
