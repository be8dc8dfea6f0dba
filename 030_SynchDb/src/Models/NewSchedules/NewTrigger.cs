using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using System;
using System.ComponentModel.DataAnnotations;

#nullable disable

namespace SynchDb.Models.NewSchedules
{
    /// <summary>
    /// Trigger serialized to JSON, triggers are associated with a schedule through the NewScheduleId
    /// </summary>
    public class NewTrigger:SoftDeleteEntity
    {
        /// <summary>
        /// Key of the trigger
        /// </summary>
        public long NewTriggerId { get; internal set; }
        /// <summary>
        /// Serialized trigger, containing state information, to recreate the trigger after restarts etc.
        /// </summary>
        public string JsonTrigger { get; internal set; }
        /// <summary>
        /// Key of the schedule, the trigger belongs to
        /// </summary>
        public long NewScheduleId { get; internal set; }
        /// <summary>
        /// Type of the contained trigger
        /// </summary>
        public TriggerType Type { get; set; }
        /// <summary>
        /// Needed to fulfill foreign key requirements, to let EFCore know, which object the foreign key is associated with
        /// </summary>
        public virtual NewSchedule NewSchedule { get; internal set; }
    }
}
