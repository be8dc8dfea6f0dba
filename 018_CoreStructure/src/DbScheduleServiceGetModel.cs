/*
 * Copies a database schedule's trigger lists, identity, type and flags into a new instance that
 * also carries an API id. The constructor does not set HasPredefinedName or PredefinedScheduleTag,
 * so they keep their defaults, false and null, until a caller assigns them.
 */
using System;
using CoreStructure.HighLevelLogic.Schedules;

namespace CoreStructure
{
    public class DbScheduleServiceGetModel : Schedules.Schedules.DatabaseSchedule
    {
        public Guid ApiId { get; set; }

        public bool HasPredefinedName { get; set; }

        public DefaultScheduleApiType? PredefinedScheduleTag { get; set; }

        public DbScheduleServiceGetModel(Schedules.Schedules.DatabaseSchedule schedule, Guid apiId)
        {
            ApiId = apiId;
            AlternatingBackupDifferentialCopies = schedule.AlternatingBackupDifferentialCopies;
            AlternatingBackupTriggers = schedule.AlternatingBackupTriggers;
            DifferentialBackupTriggers = schedule.DifferentialBackupTriggers;
            TransactionalBackupTriggers = schedule.TransactionalBackupTriggers;
            FullBackupTriggers = schedule.FullBackupTriggers;

            Id = schedule.Id;
            Name = schedule.Name;
            Type = schedule.Type;
            RunTaskAfterBreak = schedule.RunTaskAfterBreak;
            IsAdvancedSchedule = schedule.IsAdvancedSchedule;
        }

        /// <summary>
        /// Forwards to the base property; sealed stops further derived types from overriding Type
        /// again.
        /// </summary>
        public sealed override Schedules.Enums.ScheduleType Type
        {
            get => base.Type;
            set => base.Type = value;
        }
    }
}
