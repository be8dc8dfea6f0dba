using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization.Formatters.Binary;
using Helpers.Logging;
using CoreStructure.TaskScheduler;
using Newtonsoft.Json.Serialization;

#nullable disable

namespace SynchDb.Models
{
    /// <summary>
    /// Stores the schedules created by the Scheduler
    /// </summary>
    public class Schedules
    {
        /// <summary>
        /// ID of the schedule
        /// </summary>
        public long Id { get; set; }
        /// <summary>
        /// The name of the schedule
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Whether an existing schedule is used instead of creating a new one
        /// </summary>
        public bool IsNamed { get; set; }
        /// <summary>
        /// Hashed MAC address of the computer, which the schedule is attached to
        /// </summary>
        public string IsOwn { get; set; }
        /// <summary>
        /// BLOB storing the schedule itself
        /// </summary>
        public byte[] ScheduleTable { get; set; }
    }
}
