/*
 * Starts download tasks from a plain or a conflict resolution request; each returns a Guid of the
 * kind single cancellation takes.
 */
using System;
using System.Threading.Tasks;
using CoreStructure.ApiContracts.ApiRequests;

namespace CoreStructure.HighLevelLogic.RestoreFiles
{
	public interface IFilesDownloadManager
	{
		Task<Guid> RunDownloadTask(FilesDownloadRequest downloadRequest);

		Task<Guid> RunDownloadTask(FilesDownloadConflictResolutionRequest filesDownloadConflictResolutionRequest);

		bool CancelDownloadFilesTask(Guid downloadGuid);

		void CancelAllDownloadTask();
	}
}
