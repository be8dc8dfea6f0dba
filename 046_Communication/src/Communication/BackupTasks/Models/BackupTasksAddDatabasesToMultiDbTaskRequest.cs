/*
 * Body listing database and system-database names to add to a multi-database task.
 */
using System.Collections.Generic;

namespace Communication.BackupTasks.Models
{
  public class BackupTasksAddDatabasesToMultiDbTaskRequest
  {
    /// <summary>
    /// Lower-case property names, so the serialized keys take these exact spellings.
    /// </summary>
    public List<string> databases { get; set; }
    public List<string> systemDatabases { get; set; }

    public BackupTasksAddDatabasesToMultiDbTaskRequest(List<string> databases, List<string> systemDatabases)
    {
      this.databases = databases;
      this.systemDatabases = systemDatabases;
    }
  }
}
