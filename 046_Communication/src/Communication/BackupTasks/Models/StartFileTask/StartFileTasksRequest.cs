/*
 * Request to start file tasks: their ids plus per-task backup diffs, which can be split into
 * packages of bounded size before sending.
 */
using GarraNia.Models;
using System;
using System.Collections.Generic;

namespace Communication.BackupTasks.Models.StartFileTask
{
  /// <summary>
  /// Contains list of identyficators
  /// </summary>
  public class StartFileTasksRequest
  {
    public List<Guid> TaskIds { get; set; }
    public List<FileBackupDiffs> FileBackupDiffs { get; set; }

    /// <summary>
    /// Both lists start empty, so callers can append without null checks.
    /// </summary>
    public StartFileTasksRequest()
    {
      TaskIds = new List<Guid>();
      FileBackupDiffs = new List<FileBackupDiffs>();
    }
  }

  public class FileBackupDiffs
  {
    public Guid TaskId { get; set; }
    public List<BackupDiffs> BackupDiffs { get; set; }

    /// <summary>
    /// Builds a new list from BackupDiffs, which must be non-null or the loop throws. An entry
    /// whose diff size is below the package size is kept whole; otherwise it is replaced by the
    /// packages GetDiffsPackages returns. With the default of 1000, a size of 999 is kept as is and
    /// a size of 1000 is split.
    /// </summary>
    public List<BackupDiffs> GenerateBackupDiffsPackages(int backupDiffsPackageSize = 1000)
    {
      var newBackupDiffs = new List<BackupDiffs>();
      foreach (var backupDiff in this.BackupDiffs)
      {
        var size = backupDiff.GetDiffsSize();
        if (size < backupDiffsPackageSize)
        {
          newBackupDiffs.Add(backupDiff);
        }
        else
        {
          var backupDiffsPackages = backupDiff.GetDiffsPackages(backupDiffsPackageSize);
          newBackupDiffs.AddRange(backupDiffsPackages);
        }
      }

      return newBackupDiffs;
    }
  }
}
