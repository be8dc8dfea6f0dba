/*
 * Stores a schedule as a binary-serialized blob with its name, default marker and triggers, and
 * turns it back into a Schedule. ToSchedule deserializes the blob, then overwrites the Id from the
 * row's own columns, and for default profiles the Type as well.
 */
using System.Collections.Generic;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using CoreStructure.TaskScheduler;
using Newtonsoft.Json.Serialization;
using Helpers.Logging;
using NLog;

namespace SynchDb.Models {
  public class ScheduleName {
    public ScheduleName() {
      // Starts with an empty trigger set, so a new row never has a null collection.
      this.ScheduleTriggers = new HashSet<ScheduleTriggers>();
    }

    public long ScheduleId { get; set; }

    public string Name { get; set; }

    public string Default { get; set; }

    public byte[] SerializedSchedule { get; set; }

    public virtual ICollection<ScheduleTriggers> ScheduleTriggers { get; set; }

    public Schedule ToSchedule() {
      BinaryFormatter bf = new BinaryFormatter();
      Schedule schedule;
      // The first attempt uses DefaultSerializationBinder. Any exception triggers a second read
      // with ScheduleBinder, and an exception there propagates to the caller.
      try {
        using (MemoryStream ms = new MemoryStream(this.SerializedSchedule)) {
          bf.Binder = new DefaultSerializationBinder();
          schedule = bf.Deserialize(ms) as Schedule;
        }
      } catch (Exception) {
        using (MemoryStream ms = new MemoryStream(this.SerializedSchedule)) {
          bf.Binder = new ScheduleBinder();
          schedule = bf.Deserialize(ms) as Schedule;
        }
      }

      // A blob that deserializes to another type becomes null through as, so the caller gets null
      // and a warning is logged.
      if (schedule == null) {
        IbardLogManager.ApplicationWideLogger.Warn("{message} {scheduleName} {scheduleId}",
          "Did not deserialize schedule", Name, ScheduleId);
        return null;
      }

      // Default is parsed as a single character, as in ScheduleDescriptor.
      if (schedule.IsDefaultProfile) {
        schedule.Type = (ScheduleType)char.Parse(Default);
      }

      schedule.Id = ScheduleId;
      return schedule;
    }
  }
}
