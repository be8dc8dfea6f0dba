/*
 * Builds backup file names from server and database names that have been cleaned of unsupported
 * characters. A backup first gets a temporary name from CreateTemporaryFileName. ChangeNameFromTmp
 * then renames that file on disk to .bak or .trn and updates the data's path. CreateServerFileName
 * produces a separate name that puts the start time and backup kind into it.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Text.RegularExpressions;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.MultiDatabaseBackup.Models;

namespace CoreStructure.MSSqlServerBackup
{
  public class BackupFileNameFilter
  {
    public string ServerName { get; }
    public string DatabaseName { get; }

    public BackupFileNameFilter(string serverName, string databaseName)
    {
      ServerName = ReplaceAllInvalidChars(serverName);
      DatabaseName = ReplaceAllInvalidChars(databaseName);
    }

    public static string ReplaceAllInvalidChars(string name)
    {
      // Every character other than an ASCII letter, digit, hyphen or underscore becomes '_', so
      // 'SRV\SQL 1' turns into 'SRV_SQL_1'. A null name throws.
      return Regex.Replace(name, "[^\\-_0-9a-zA-Z]", "_");
    }

    public string CreateTemporaryFileName(DateTime dateTime)
    {
      return $"~{ServerName}.{DatabaseName}.{dateTime.Ticks}.iBard.tmp";
    }

    public string ChangeNameFromTmp(BackupInformationData data)
    {
      var fileInfo = new FileInfo(data.PathToFile);
      // TrimStart removes every leading '~' of the temporary name. ChangeExtension then replaces
      // the final '.tmp', so '~S.D.5.x.tmp' ends as 'S.D.5.x.bak'.
      var filenameWithoutTmpInfo = Path.GetFileName(data.PathToFile).TrimStart('~');
      var dir = Path.GetDirectoryName(data.PathToFile);
      var destFileName = Path.ChangeExtension(Path.Combine(dir, filenameWithoutTmpInfo),
        data.Type == DBBackupType.TransactionLog ? ".trn" : ".bak");
      fileInfo.MoveTo(destFileName);
      data.PathToFile = fileInfo.FullName;
      return fileInfo.FullName;
    }

    public string CreateServerFileName(BackupInformationData backupData)
    {
      string backupTypeString;
      switch (backupData.Type)
      {
        case DBBackupType.Differential:
          backupTypeString = "diff";
          break;
        case DBBackupType.TransactionLog:
          backupTypeString = "log";
          break;
        case DBBackupType.Full:
          backupTypeString = "full";
          break;
        default:
          //Not possible but it will be safer at the end
          throw new InvalidEnumArgumentException();
      }

      var extension = backupData.Type == DBBackupType.TransactionLog ? "trn" : "bak";
      if (backupData.Compressed)
      {
        extension = "zip";
      }
      // The database name comes before the server name here, the reverse of the temporary name.
      // Compressed backups use zip whatever their type.
      return
        $"{DatabaseName}.{ServerName}.{backupData.BackupStartDate:yyyy-MM-dd_HH-mm-ss}.{backupTypeString}.{extension}";
    }
  }
}
