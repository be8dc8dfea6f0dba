/*
 * A data holder describing a produced Postgres backup file and where it came from. It has no
 * logic, so every property keeps its default until a caller sets it.
 */
using System;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Enums;

namespace CoreStructure.PostgreSQLBackup
{
    public class PostgresBackupResultData
    {
        public string PathToFile { get; set; }
        public PostgresBackupScopeEnum BackupScope { get; set; }
        public DateTime BackupStartDate { get; set; }
        public bool Compressed { get; set; }
        public long UncompressedSize { get; set; }
        public string ServerAddress { get; set; }
        public string DatabaseName { get; set; }
    }
}
