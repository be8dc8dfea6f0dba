/*
 * Describes database backup tasks. DatabaseBackups wraps the list found under databaseBackupTasks.
 * Each RemoteDatabaseBackupTask names a database, its server and computer, a schedule id, a
 * maximum backup count, a creation time and a notification flag.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Communication.SpringApi.Responses
{
	public class DatabaseBackups
	{
		[JsonProperty("databaseBackupTasks")]
		public IList<RemoteDatabaseBackupTask> DatabaseBackupTasks { get; set; }
	}

	public class RemoteDatabaseBackupTask
	{
		[JsonProperty("dbId")]
		public long DBId { get; set; }

		[JsonProperty("databaseName")]
		public string DatabaseName { get; set; }

		[JsonProperty("serverName")]
		public string ServerName { get; set; }

		[JsonProperty("maxBackups")]
		public int MaxBackups { get; set; }

		[JsonProperty("computerScheduleId")]
		public long ComputerScheduleId { get; set; }

		[JsonProperty("computerName")]
		public string ComputerName { get; set; }

		/// <summary>
		/// Kept as a string, so its format is not checked when read.
		/// </summary>
		[JsonProperty("backupCreationTime")]
		public string BackupCreationTime { get; set; }

		[JsonProperty("isAnyNotificationEnabled")]
		public bool IsAnyNotificationEnabled { get; set; }
	}
}
