using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.TaskScheduler;
using Helpers.Logging;
using Newtonsoft.Json.Serialization;
using System;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;

#nullable disable

namespace SynchDb.Models
{
    /// <summary>
    /// Stores the triggers associated with a schedule
    /// </summary>
    public class ScheduleTriggers
    {
        /// <summary>
        /// ID of the trigger
        /// </summary>
        public long TriggerId { get; set; }
        /// <summary>
        /// Key of the schedule, the trigger belongs to
        /// </summary>
        public long ScheduleId { get; set; }
        /// <summary>
        /// BLOB storing the state the schedule is in, for example schedule activation time 
        /// can be serialized to recreate the schedule after a restart
        /// </summary>
        public byte[] SerializedTrigger { get; set; }

        /// <summary>
        /// Foreign Key to the associated schedule
        /// </summary>
        public virtual ScheduleName Schedule { get; set; }
        /// <summary>
        /// Deserializes from the database and handles older version, where different types are present(e.g. DaysOfTheWeek instead of DaysOfTheWeek.HasFlag)
        /// </summary>
        /// <returns>
        /// The deserialzed trigger object
        /// </returns>
        public Trigger ToTrigger()
        {
            // The formatter is reused for both attempts; only its Binder changes.
            var binaryFormatter = new BinaryFormatter();
            Trigger trigger;
            try
            {
                using (MemoryStream memStream = new MemoryStream(SerializedTrigger))
                {
                    // The first attempt resolves types by the names recorded in the stream.
                    binaryFormatter.Binder = new DefaultSerializationBinder();
                    trigger = binaryFormatter.Deserialize(memStream) as Trigger;
                }
            }
            catch (Exception)
            {
                // Any exception from the first attempt leads to a second pass over a fresh stream,
                // because the first stream has already been read. An exception here goes to the
                // caller.
                using (MemoryStream memStream = new MemoryStream(SerializedTrigger))
                {
                    binaryFormatter.Binder = new ScheduleBinder();
                    trigger = binaryFormatter.Deserialize(memStream) as Trigger;
                }
            }
            // Also null when the stream held an object that is not a Trigger.
            if (trigger == null)
            {
                IbardLogManager.ApplicationWideLogger.Warn("{message} {scheduleName} {scheduleId}",
                                                            "Did not deserialize schedule",
                                                            TriggerId,
                                                            ScheduleId);
                return null;
            }
            // The row key overwrites whatever Id was deserialized, so the trigger matches its
            // database entry.
            trigger.Id = TriggerId;
            return trigger;
        }
    }
}
