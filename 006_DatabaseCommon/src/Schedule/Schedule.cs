/*
 * Wraps schedule data and allows synchronizing at a moment whose hour (0 to 23) and weekday are
 * flagged in the data; subclasses can override the check.
 */
using System;
using CoreStructure.FunctionalSubsystems.LocalDBManagement;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;

namespace DatabaseCommon.Schedule
{
  [Obsolete("Harmonogramy: Klasa tylko do migracji. Nowa klasa harmonogramu w JalraNia.TaskScheduler")]
  public class Schedule : ISchedule
  {
    private BaseScheduleData _data;

    public Schedule(BaseScheduleData data)
    {
      this._data = data;
    }

    public virtual bool CanSynchronize(DateTime time)
    {
      return _data[time.Hour, time.DayOfWeek];
    }
  }
}
