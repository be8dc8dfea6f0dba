/*
 * Builds the two objects for one SQL Server backup run. First it builds a BackupInformationData
 * record describing the run. Then it builds an SMO Backup configured from that record. Building
 * the Backup can also set the record's ServerCompression flag, so the record should be built first
 * and kept for later use.
 */
using System;
using System.IO;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.MSSqlServerBackup;
using CoreStructure.MultiDatabaseBackup.Models;
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;

namespace MSSqlServerBackup.Services
{
    public static class BackupDataObjectsCreator
    {
        public static BackupInformationData CreateBackupInformationData(IDatabaseBackupTask taskConfiguration, BackupFileNameFilter backupFilter, DateTime backupTime, IBackupExecutionOption backupExecutionOption, string fullTempPath, Database database, Server server)
        {
            // PathToFile joins the temp folder with the filter's temporary name, and the same name
            // later becomes the backup set name. BackupStartDate uses the current clock, not
            // backupTime.
            var data = new BackupInformationData()
            {
                DbmsType = DbmsType.SqlServer,
                Compressed = taskConfiguration.Compression,
                BackupComment = string.Empty,
                PathToFile = Path.Combine(fullTempPath, backupFilter.CreateTemporaryFileName(backupTime)),
                DatabaseName = database.Name,
                ServerName = server.Name,
                Type = backupExecutionOption.BackupType,
                BackupStartDate = DateTime.Now,
            };
            return data;
        }

        public static Backup CreateBackupData(BackupFileNameFilter backupFilter, DateTime backupTime, BackupInformationData data, Database database,
            Server server, Func<Server, bool> verifyServerVersion)
        {
            var backup = new Backup();
            
            // Full and differential both map to a database backup; only TransactionLog maps to a
            // log backup.
            backup.Action = data.Type == DBBackupType.TransactionLog ? BackupActionType.Log : BackupActionType.Database;
            backup.Database = database.Name;
            backup.BackupSetDescription = data.BackupComment;
            backup.BackupSetName = backupFilter.CreateTemporaryFileName(backupTime);

            var backupDeviceItem = new BackupDeviceItem(data.PathToFile, DeviceType.File);
            backup.Devices.Add(backupDeviceItem);

            // A differential is a database backup with Incremental set; a full leaves it false.
            backup.Incremental = data.Type == DBBackupType.Differential;
            
            SetupBackupCompression(data, server, backup, verifyServerVersion);

            backup.LogTruncation = BackupTruncateLogType.Truncate;

            // A non-copy-only backup takes part in the backup chain, so a full one becomes the
            // base for later differentials.
            backup.CopyOnly = false;
            return backup;
        }

        private static void SetupBackupCompression(BackupInformationData data, Server server, Backup backup, Func<Server, bool> verifyServerVersion)
        {
            // Starts from the server default, so when the checks below fail, the record's
            // ServerCompression flag is left unchanged.
            backup.CompressionOption = BackupCompressionOptions.Default;

            // Compression is forced on only when the caller's version check passes, the config
            // property has number 1579 and that display name, and neither edition value is
            // Express.
            if (verifyServerVersion.Invoke(server))
            {
                ConfigProperty backupCompressionSetting = server.Configuration.DefaultBackupCompression;
                bool isCompressionSettingSupported = backupCompressionSetting.Number == 1579 &&
                                                    backupCompressionSetting.DisplayName == "backup compression default";

                if (isCompressionSettingSupported &&
                    server.EngineEdition != Edition.Express &&
                    server.DatabaseEngineEdition != DatabaseEngineEdition.Express)
                {
                    backup.CompressionOption = BackupCompressionOptions.On;
                    data.ServerCompression = true;
                }
            }
        }
    }
}
