/*
 * Runner for one multi-database backup task, identified by an API Guid and a local id and owning
 * several backup remote ids. It starts a run with backup options, start info and access options,
 * takes a finish report for each backup, and exposes a state monitor, a suspend flag and control
 * actions.
 */
using CoreStructure.TaskScheduler;
using CoreStructure.MultiBackupTask.State;
using CoreStructure.MultiBackupTask.State.Model.TransferInfo;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ApiControllers;
using CoreStructure.MultiDatabaseBackup;

namespace CoreStructure.MultiTaskTransferInformation.Interface
{
	public interface IMultiDbTaskRunner
	{
		Guid MultiDbTaskApiId { get; }
		long MultiDbTaskLocalId { get; }
		IList<long> BackupTasksRemotesRemoteIds { get; }
		Task Start(DBBackupOptions options, global::Communication.BackupTasks.StartBackupTaskInfo startInfo, IDbAccessOptions dbAccessOptions);
		/// <summary>
		/// When omitted, backupEvent is null and isCancelledByUser is false.
		/// </summary>
		Task InformFinished(long remoteBackupId, long dumpFileRemoteId, BackupEvent? backupEvent = null, bool isCancelledByUser = false);
		IMultiItemStateMonitor<Guid, long, MultiBackupTask.State.Model.TransferInfo.ITransferInfo> MultipleDatabaseStateMonitor { get; }
		bool IsSuspended { get; set; }
		void BackupTaskControlAction(TaskControlAction action);
	}
}
