/*
 * Declares task setup calls: adding a default backup task when needed, and adding two-way
 * synchronization tasks for local paths under a parent id. It also exposes the default two-way
 * path, the synchronization manager, and an event raised when tasks in progress change.
 */
using System;
using NLog;
using CoreStructure;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using CoreStructure.HighLevel;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.ServiceModels.FileBackup;
using CoreStructure.TaskScheduler;

namespace CoreStructure.HighLevelLogic
{
    public interface ITaskManagementFacade
	{
		void AddDefaultBackupTaskIfNecessary();

		/// <summary>
		/// Because localPaths is params, callers may pass any number of paths, including none.
		/// </summary>
		void AddFilesTwoWaySynchronizationTasks(long parentId, NewFilesBackupParams parameters, bool synchrnizeContent, params GarraNia.Paths.IBardLocalPath[] localPaths);
		/// <summary>
		/// Events occur in other than UI thread.
		/// </summary>
		event EventHandler<TasksInProgressChangedEventArgs> TasksInProgressChanged;
		GarraNia.Paths.IBardLocalPath DefaultTwoWayLocalPath { get; }
		ISynchronizationManager SynchronizationManager { get; }
	}
}
