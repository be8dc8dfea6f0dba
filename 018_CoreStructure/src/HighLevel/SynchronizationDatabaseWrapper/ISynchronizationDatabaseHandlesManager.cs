using System;
using CoreStructure.FunctionalSubsystems;
using GarraNia.Paths;

namespace CoreStructure.HighLevel.SynchronizationDatabaseWrapper
{
	/// <summary>
	/// Maps remote paths to local paths and hands out per-path locks for subtree operations, walker
	/// elements, downloads and uploads; each lock is released by disposing the object returned.
	/// </summary>
	public interface ISynchronizationDatabaseHandlesManager
	{
		IBardLocalPath GetLocalPath(IBardVisualRemotePath remotePath);

		ISynchronizationDatabaseSubtreeHandle AcquireSubtreeOperationLock(IBardVisualRemotePath remotePath);

		IDisposable AcquireSynchronizationWalkerElementLock(IBardVisualRemotePath remotePath);

		IDisposable AcquireDownloadTransferLock(IBardVisualRemotePath remotePath);

		IDisposable AcquireUploadTransferLock(IBardVisualRemotePath remotePath);
	}
}
