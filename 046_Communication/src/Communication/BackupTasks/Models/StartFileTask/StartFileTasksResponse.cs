/*
 * Reply to a start-file-tasks call: the started task entries and an error.
 */
using System.Collections.Generic;

namespace Communication.BackupTasks.Models.StartFileTask
{
  public class StartFileTasksResponse
  {
    /// <summary>
    /// Initialized empty, so it is non-null even when no tasks are returned.
    /// </summary>
    public List<StartFileTaskInfo> Tasks { get; set; } = new();
    public StartBackupTaskResponseError Error { get; set; }
  }
}
