using System;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;

namespace MSSqlServerBackup
{
    /// <summary>
    /// Describes one finished backup file, used to build its uploaded name.
    /// </summary>
    public class BackupInformationData
    {
		public string PathToFile { get; set; }

		public DBBackupType Type { get; set; }

		public string BackupComment { get; set; }

		public DateTime BackupStartDate { get; set; }

		public bool Compressed { get; set; }

		public decimal? LastCheckpointLsn { get; set; }

		/// <summary>
		/// Gets or sets bytes needed to store backup file if placed in uncompressed state
		/// </summary>
		public long UncompressedSize { get; set; }

		public string ServerName { get; set; }

		public string DatabaseName { get; set; }


		/// <summary>
		/// Strings start empty rather than null so name formatting never sees null.
		/// </summary>
		public BackupInformationData()
		{
			BackupComment = String.Empty;
			Compressed = false;
			ServerName = String.Empty;
			DatabaseName = String.Empty;
		}
	}
}
