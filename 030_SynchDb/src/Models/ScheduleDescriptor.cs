/*
 * Adapts a stored schedule row to the IScheduleDescriptor and IProfiledItem contracts, reporting
 * every schedule as named and not owned.
 */
using System;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using CoreStructure.TaskScheduler;

namespace SynchDb.Models {
  [Serializable]
  public class ScheduleDescriptor : IScheduleDescriptor, IProfiledItem {
    public ScheduleDescriptor(long id, ScheduleType type, string name) {
      ProfileId = id;
      Type = type;
      Name = name;
    }

    /// <summary>
    /// Default must be a one-character string; char.Parse throws on null or longer text. The
    /// character is then cast to ScheduleType.
    /// </summary>
    public ScheduleDescriptor(ScheduleName schedule) : this(
      schedule.ScheduleId,
      (ScheduleType)char.Parse(schedule.Default),
      schedule.Name) {
    }

    /// <summary>
    /// Any type other than Normal counts as a default profile.
    /// </summary>
    public bool IsDefaultProfile => Type != ScheduleType.Normal;

    public bool IsNamedProfile => true;

    public string Name { get; set; }
    public string UserFriendlyName => Name;

    public long ProfileId { get; set; }

    public bool IsOwn => false;

    public ScheduleType Type { get; private set; }
  }
}
