/*
 * Wraps the list of per-database restore points.
 */
using System.Collections.Generic;

namespace Communication.BackupTasks
{
  public class DatabasesRestorePointResponse
  {
    public List<DatabaseRestorePoint> Databases { get; set; }
  }
}
