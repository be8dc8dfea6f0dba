/*
 * Describes one database backup: file path, type, start date, compression flags, size, server,
 * database, DBMS type, Postgres scope and three nullable Lsn values. The constructor starts the
 * comment, server name and database name as empty strings, so they are not null until a caller
 * sets them.
 */
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Enums;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using System;

namespace CoreStructure.MultiDatabaseBackup.Models
{
	public class BackupInformationData
	{
		public string PathToFile { get; set; }
		public DBBackupType Type { get; set; }
		public string BackupComment { get; set; }
		public DateTime BackupStartDate { get; set; }
		public bool Compressed { get; set; }
		public bool ServerCompression { get; set; }
		/// <summary>
		/// The Lsn values stay null unless a caller sets them.
		/// </summary>
		public decimal? LastCheckpointLsn { get; set; }
		public decimal? LastLsnForTransactionLogBackup { get; set; }
		public decimal? CheckpointLsnForDifferentialBackup { get; set; }
		public long UncompressedSize { get; set; }
		public string ServerName { get; set; }
		public string DatabaseName { get; set; }
		public DbmsType DbmsType { get; set; }
		public PostgresBackupScopeEnum PostgresBackupScope { get; set; }
		
        public BackupInformationData()
		{
			BackupComment = string.Empty;
			Compressed = false;
			ServerCompression = false;
			ServerName = string.Empty;
			DatabaseName = string.Empty;
		}
	}
}
