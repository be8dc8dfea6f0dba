using CoreStructure.TaskScheduler.Enums;
using SynchDb.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

#nullable disable

namespace SynchDb.Models.NewSchedules
{
    /// <summary>
    /// Schedule serialized to JSON, Schedule may contain any number of triggers, which are defined in NewTrigger
    /// </summary>
    public class NewSchedule:SoftDeleteEntity
    {
        /// <summary>
        /// Key of the schedule
        /// </summary>
        public long NewScheduleId { get; internal set; }
        /// <summary>
        /// Name of the saved schedule, if the schedule is the default schdule the name is the empty string
        /// </summary>
        public string Name { get; internal set; }
        /// <summary>
        /// JSON serialized schedule object
        /// </summary>
        public string JsonSchedule { get; internal set; }
        /// <summary>
        /// Type of schedule 0|1, mapped to their corresponding enum value
        /// </summary>
        public int Type { get; set; }

        /// <summary>
        /// ID for distribution to client.
        /// </summary>
        public Guid ApiID { get; set; }

        /// <summary>
        /// Must be "true" for the default schedule and "false" for ever other schedule.
        /// </summary>
        [Required]
        public string Default { get; set; }

        /// <summary>
        /// Flag stored next to Name; nothing in this class derives it from Name or keeps the two in
        /// sync.
        /// </summary>
        public bool HasPredefinedName { get; set; }

        /// <summary>
        /// Nullable, so a row can hold no value at all; readers have to handle null separately from
        /// false.
        /// </summary>
        public bool? IsAdvancedSchedule { get; set; }

        /// <summary>
        /// Needed to fulfill foreign key requirements, there can be multiple triggers associated with
        /// each instance of NewSchedule.
        /// </summary>
        public virtual ICollection<NewTrigger> NewTriggers { get; internal set; }

        /// <summary>
        /// Needed to fulfill foreign key requirements. There can be multiple MultiDbTasks associated with
        /// each instance of NewSchedule.
        /// </summary>
        public virtual ICollection<MultiDbTask> MultiDbTasks { get; internal set; }

        /// <summary>
        /// Needed to fulfill foreign key requirements. There can be multiple MultiFileTasks associated with
        /// each instance of NewSchedule.
        /// </summary>
        public virtual ICollection<MultiFileTask> MultiFileTasks { get; internal set; }

        /// <summary>
        /// Needed to fulfill foreign key requirements. There can be multiple SqlserverBackups associated with
        /// the ID of this schedule.
        /// </summary>
        public virtual ICollection<SqlserverBackups> SqlserverBackupsSchedule { get; internal set; }

        /// <summary>
        /// Needed to fulfill foreign key requirements. There can be multiple SqlserverBackups associated with
        /// the updating schedule's ID of this schedule.
        /// </summary>
        public virtual ICollection<SqlserverBackups> SqlserverBackupsUpdateSchedule { get; internal set; }
        
        /// <summary>
        /// One schedule can be referenced by many BackupTasks, like the other collections here.
        /// </summary>
        public virtual ICollection<BackupTasks> BackupTasks { get; internal set; }

        /// <summary>
        /// Type is persisted as a plain int, so renumbering NewScheduleType members changes what
        /// existing rows read back as.
        /// </summary>
        public void SetType(NewScheduleType scheduleType)
        { Type = (int)scheduleType; }
    }
}
