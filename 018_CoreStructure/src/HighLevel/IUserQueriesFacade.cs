using System;
using System.Collections.Generic;
using CoreStructure.FunctionalSubsystems.CachedFileSystem;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.TransferTasksManagement;
using GarraNia.Paths;

namespace CoreStructure.HighLevel
{
	/// <summary>
	/// Declares user-facing queries in two layers. The narrow interface obtains file system handles
	/// for remote paths and reports network issues or sent files for an optional multi-task id. The
	/// full interface adds backup occurrence queries and a second handle lookup by optional file
	/// id.
	/// </summary>
	public interface ISimplifiedUserQueriesFacade
	{
		IFileSystemHandle ObtainFileSystemHandle(IBardVisualRemotePath remotePath, List<long> databaseIdPath = null);
		
		void NotifyNetworkIssue(Guid? multiTaskApiId);

		void NotifyFileHasBeenSent(Guid? multiTaskApiId);
	}

	public interface IUserQueriesFacade : ISimplifiedUserQueriesFacade, IBackupOccurenceQueriesFacade
	{
		/// <summary>
		/// This redeclares the base method with the same signature, so one public method satisfies
		/// both interfaces, while explicit implementation can give each its own body.
		/// </summary>
		new IFileSystemHandle ObtainFileSystemHandle(IBardVisualRemotePath remotePath, List<long> databaseIdPath = null);

		IFileSystemHandle GetFileSystemHandle(IBardVisualRemotePath remotePath, long? fileId = null);
	}
}
