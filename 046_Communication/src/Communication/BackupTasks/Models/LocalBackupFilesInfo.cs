/*
 * Holds a list of local backup file paths.
 */
using System.Collections.Generic;

namespace Communication.BackupTasks.Models
{
  public class LocalBackupFilesInfo
  {
    public List<string> BackupFilePaths { get; set; }
  }
}
