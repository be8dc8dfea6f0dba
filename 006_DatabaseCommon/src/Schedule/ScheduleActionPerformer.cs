/*
 * Loads and deletes schedules of type T through an IScheduleDBHelper, relying on the connection
 * handling of SQLiteActionPerformerHelper.
 */
using DbCommonTools;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using NLog;
using System.Data.SQLite;

namespace DatabaseCommon.Schedule
{
  public class ScheduleActionPerformer<T> : SQLiteActionPerformerHelper
    where T : BaseScheduleData
  {
    private IScheduleDBHelper<T> ScheduleDBHelper { get; set; }

    public ScheduleActionPerformer(ISQLiteConnectionProvider connectionProvider, IScheduleDBHelper<T> helper, ILogger logger)
      : base(connectionProvider, logger)
    {
      ScheduleDBHelper = helper;
    }

    public ProfiledItemsCollection<T> GetAllSchedules()
    {
      // The helper's prepare and read methods are passed as delegates, and the rows that come back
      // are copied into a new ProfiledItemsCollection.
      var schedules = GetAll<T>(ScheduleDBHelper.PrepareSelectAll, ScheduleDBHelper.Read);
      ProfiledItemsCollection<T> result = new ProfiledItemsCollection<T>();
      result.AddRange(schedules);
      return result;
    }

    public void RemoveSchedule(long scheduleId)
    {
      PerfromSimpleVoidDatabaseAction((connection) =>
      {
        using (SQLiteCommand deleteCommand = connection.CreateCommand())
        {
          // Prepare must come first, since it sets the SQL and the ID condition that the perform
          // call binds and runs. The deleted-row count is discarded, so a missing ID passes
          // silently.
          ScheduleDBHelper.PrepareDeleteById(deleteCommand);
          ScheduleDBHelper.PerformDeleteById(deleteCommand, scheduleId);
        }
      });
    }
  }
}
