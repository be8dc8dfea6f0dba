/*
 * Response to a multi-database task creation: the new task's id plus database maps keyed by a
 * numeric identifier.
 */
using System;
using System.Collections.Generic;

namespace Communication.BackupTasks
{
  public class BackupTasksAddMultiDbTaskResponse
  {
    public Guid Id { get; set; }
    public Dictionary<long, string> Databases { get; set; }
    /// <summary>
    /// Starts as an empty dictionary, so it is non-null unless overwritten, whereas Databases stays
    /// null until set.
    /// </summary>
    public Dictionary<long, string> SystemDatabases { get; set; } = new Dictionary<long, string>();
    public BackupTasksAddMultiDbTaskResponse()
    {
    }
  }
}
