/*
 * Lists the task ids whose file schedules are to be migrated.
 */
using System.Collections.Generic;

namespace Communication.BackupTasks.Models
{
  public class FileScheduleMigrationRequest
  {
    public List<string> TaskIds { get; set; }
  }
}
