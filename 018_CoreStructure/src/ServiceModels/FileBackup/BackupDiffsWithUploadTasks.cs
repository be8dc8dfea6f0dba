/*
 * Pairs a set of backup diffs with the upload transfer tasks gathered for them.
 */
using System.Collections.Generic;
using CoreStructure.TransferTasksManagement;
using GarraNia.Models;

namespace CoreStructure.ServiceModels.FileBackup
{
	public class BackupDiffsWithUploadTasks
	{
		/// <summary>
		/// Doesn't have to be present in the database
		/// </summary>
		public BackupDiffs BackupDiffs { get; set; }

		public List<IUploadTransferTask> UploadTransferTasks { get; set; }

		public BackupDiffsWithUploadTasks(BackupDiffs backupDiffs)
		{
			BackupDiffs = backupDiffs;
			// Starts with an empty task list, so callers can add without a null check.
			UploadTransferTasks = new List<IUploadTransferTask>();
		}
	}
}
