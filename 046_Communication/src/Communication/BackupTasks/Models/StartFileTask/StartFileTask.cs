/*
 * Holds the data exchanged when a file backup starts and when its diffs are updated.
 * StartFileTaskInfo carries the backup identity, state, the target with its diff upload locations,
 * and a map of sync files. The update request wraps a list of diffs, and the response returns a
 * new target and sync-file map of the same shapes.
 */
using System;
using System.Collections.Generic;
using ApiControllers;
using CoreStructure.ApiContracts.ApiResponses;
using Helpers.Enums;
using GarraNia.Models;

namespace Communication.BackupTasks.Models.StartFileTask
{
	public class StartFileTaskInfo
	{
		/// <summary>
		/// Starts empty rather than null, so a new instance can be filled without a null check.
		/// </summary>
		public Dictionary<long, string> SyncFiles { get; set; } = new Dictionary<long, string>();

		public StartFileTaskInfo()
		{
			// Builds Target with an empty upload list, because TargetInfo itself leaves
			// DiffsUploadLocation null.
			Target = new() { DiffsUploadLocation = new() };
		}

		public Guid BackupTaskId { get; set; }
		public Guid BackupId { get; set; }
		public Status State { get; set; }
		public TargetInfo Target { get; set; }
		public int RestorePointId { get; set; }
		public bool RequireBackupVerification { get; set; }
	}

	public class TargetInfo
	{
		public TargetType Type { get; set; }
		public List<FileBackupDiffUpload> DiffsUploadLocation { get; set; }
	}

	public class FileBackupDiffUpload
	{
		public string AbsolutePath { get; set; }
		public string LocalPath { get; set; }
		public string FileName { get; set; }
		public long FileId { get; set; }
		public long FileParentId { get; set; }
	}

	public class UpdateBackupDiffsRequest
	{
		public List<BackupDiffs> BackupDiffs { get; set; }

		/// <summary>
		/// Stores the caller's list reference as given, with no copy or null check.
		/// </summary>
		public UpdateBackupDiffsRequest(List<BackupDiffs> backupDiffs)
		{
			BackupDiffs = backupDiffs;
		}
	}

	public class UpdateBackupDiffsResponse
	{
		/// <summary>
		/// Unlike StartFileTaskInfo, neither property is initialised here, so both are null until
		/// set.
		/// </summary>
		public TargetInfo Target { get; set; }
		public Dictionary<long, string> SyncFiles { get; set; }
	}
}
