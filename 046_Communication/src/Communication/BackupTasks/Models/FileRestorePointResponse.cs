/*
 * A file restore point with its id, optional date and size, and the ids of its roots.
 */
using System;
using System.Collections.Generic;

namespace Communication.BackupTasks.Models
{
  public class FileRestorePointResponse
  {
    public long Id { get; set; }
    public DateTime? Date { get; set; }
    public long? Size { get; set; }
    public List<long> Roots { get; set; }
  }
}
