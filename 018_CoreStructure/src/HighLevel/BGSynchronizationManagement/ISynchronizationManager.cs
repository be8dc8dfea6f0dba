using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CoreStructure.HighLevel.BGSynchronizationManagement.Enums;
using CoreStructure.ServiceModels.FileBackup;
using CoreStructure.TransferTasksManagement;
using GarraNia.Models;
using GarraNia.Paths;

namespace CoreStructure.HighLevel.BGSynchronizationManagement
{
	/// <summary>
	/// Watches the synchronisation roots and pushes their changes.
	/// </summary>
	public interface ISynchronizationManager
	{
		/// <summary>
		/// Each StartIgnoringFile call should be matched by StopIgnoringFile, or changes to the
		/// file go unseen.
		/// </summary>
		void StartIgnoringFile(IBardLocalPath localPath);
		void StopIgnoringFile(IBardLocalPath localPath);

		/// <summary>
		/// Search backup diffs and notification events to synchronize changes.
		/// </summary>
		/// <param name="backupDiffs">May contain double paths for one-way synchronization</param>
		/// <returns></returns>
		Task<bool> SearchBackupChanges(List<BackupDiffs> backupDiffs, MultiFileTaskWithSynchronizationRoots multiFileTaskWithSynchronizationRoots, Guid backupId, bool requireBackupVerification);
			
		/// <summary>
		/// Links an upload to its multi-file task so progress can be tracked against it.
		/// </summary>
		void RegisterUploadTask(IUploadTransferTask uploadTransferTask, long multiFileTaskId);

        void AddSynchronizationRoot(IBardLocalPath localPathToElement, bool userNewRoot, SynchronizationType synchronizationType = SynchronizationType.OneWay);

		/// <summary>
		/// When onlyFromThisObserver is true, the stored root is meant to stay and only the
		/// observing stops.
		/// </summary>
		void RemoveSynchronizationRoot(IBardLocalPath localPathToElement, bool onlyFromThisObserver = false);

		/// <summary>
		/// Use this method in GUI for synchronizing specified path immediately
		/// </summary>
		/// <param name="localPath">A synchronization root or a sub-element</param>
		/// <param name="mode">Synchronize default, omit messages or omit remote messages</param>
		void SynchronizeNow(IBardLocalPath localPath, SyncNowMode mode = SyncNowMode.Normal);

        /// <summary>
        /// The token is cancelled when the user's authorisation ends.
        /// </summary>
        void Start(CancellationToken userAuthToken);

        void TwoWaySyncSwitch(bool enable);
	}
}
