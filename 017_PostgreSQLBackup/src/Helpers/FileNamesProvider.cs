using System;
using System.IO;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Enums;
using CoreStructure.MultiDatabaseBackup.Models;
using CoreStructure.PostgreSQLBackup.Helpers;

namespace PostgreSQLBackup.Helpers
{
    public class FileNamesProvider : IFileNamesProvider
    {
        /// <summary>
        /// The leading ~ and the .tmp suffix mark an in-progress file. Ticks keep repeated backups
        /// of the same server and database distinct, e.g. "~srv.db.&lt;ticks&gt;.cymeVel.tmp".
        /// </summary>
        public string CreateTmpFileName(string server, string database)
        {
            return string.Format("~{0}.{1}.{2}.cymeVel.tmp",
                server,
                database,
                DateTime.Now.Ticks
            );
        }

        public string ChangeNameFromTmp(BackupInformationData data)
        {
            var fileInfo = new FileInfo(data.PathToFile);
            // Strips the ~ and swaps the extension in the same directory:
            // "~srv.db.123.cymeVel.tmp" becomes "srv.db.123.cymeVel.bak".
            string fileName = Path.GetFileName(data.PathToFile).TrimStart('~');
            string directory = Path.GetDirectoryName(data.PathToFile);
            string newPath = Path.ChangeExtension(Path.Combine(directory, fileName), ".bak");
            fileInfo.MoveTo(newPath);
            // After MoveTo, fileInfo points at the new path, so data is updated to name the
            // renamed file.
            data.PathToFile = fileInfo.FullName;
            return fileInfo.FullName;
        }

        public string CreateRemoteName(BackupInformationData backupResult)
        {
            var backupScope = "full";
            if(backupResult.PostgresBackupScope == PostgresBackupScopeEnum.SchemaOnly)
            {
                backupScope = "schemaOnly";
            }
            if (backupResult.PostgresBackupScope == PostgresBackupScopeEnum.DataOnly)
            {
                backupScope = "dataOnly";
            }
            var extension = "zip";
            // Gives "<db>.<server>.yyyy-MM-dd_HH-mm-ss.<scope>.zip". Any scope other than
            // SchemaOnly or DataOnly is named "full".
            return $"{backupResult.DatabaseName}.{backupResult.ServerName}.{backupResult.BackupStartDate.ToString("yyyy-MM-dd_HH-mm-ss")}.{backupScope}.{extension}";
        }
    }
}
