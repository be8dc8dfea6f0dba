using System;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.RemoteCommunication;
using GarraNia.Paths;

namespace CoreStructure.HighLevel.SynchronizationDatabaseWrapper
{
	/// <summary>
	/// Declares a disposable handle for one remote path. Create takes a local path with its file
	/// system info and remote description, plus optional database, schedule, credentials and filter
	/// ids. RenameTo moves an old local path to a new one under a target handle.
	/// </summary>
	public interface ISynchronizationDatabaseSubtreeHandle : IDisposable
	{
		void Create(IBardLocalPath localPath, IFSInfo localInfo, RemoteFileDescription remoteFileDescription, bool forceVSS,
			long? databaseID, long? scheduleId, int? credentialsId, long? filterId, bool twoWaySync = false);

		IBardVisualRemotePath RemotePath { get; }

		void RenameTo(ISynchronizationDatabaseSubtreeHandle targetSubtree, IBardLocalPath oldLocalPath, IBardLocalPath newLocalPath);
	}
}
