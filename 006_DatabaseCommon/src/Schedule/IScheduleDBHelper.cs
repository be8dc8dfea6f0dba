/*
 * Contract used by ScheduleActionPerformer: prepare and then perform a delete by ID, read one
 * schedule per row, and prepare a select of every row.
 */
using System.Data.SQLite;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;

namespace DatabaseCommon.Schedule
{
  public interface IScheduleDBHelper<T>
    where T : BaseScheduleData
  {
      void PrepareDeleteById(SQLiteCommand deleteCommand);
      int PerformDeleteById(SQLiteCommand deleteCommand, long id);
      T Read(SQLiteDataReader reader);
      void PrepareSelectAll(SQLiteCommand command);
  }
}
