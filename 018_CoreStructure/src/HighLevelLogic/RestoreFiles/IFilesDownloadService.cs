/*
 * Downloads files for a plain or a conflict resolution request under a download id that the caller
 * gives, and accepts a cancellation token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CoreStructure.ApiContracts.ApiRequests;

namespace CoreStructure.HighLevelLogic.RestoreFiles
{
	public interface IFilesDownloadService
	{
		Task DownloadFiles(FilesDownloadRequest filesDownloadRequest, Guid downloadId, CancellationToken cancellationToken);

		Task DownloadFiles(FilesDownloadConflictResolutionRequest filesDownloadConflictResolutionRequest, Guid downloadId, CancellationToken cancellationToken);
	}
}
