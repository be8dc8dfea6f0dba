/*
 * Lists the ids of backup files found to be missing.
 */
using System.Collections.Generic;

namespace Communication.BackupTasks.Models
{
  public class VerifyBackupFilesResponse
  {
    public List<long> MissingFileIds { get; set; }
  }
}
