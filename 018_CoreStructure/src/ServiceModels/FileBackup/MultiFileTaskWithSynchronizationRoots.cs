using System.Collections.Generic;
using ApiControllers;
using BaseStructures;
using CoreStructure.TransferTasksManagement;

namespace CoreStructure.ServiceModels.FileBackup
{
	/// <summary>
	/// Data load optimisation structure containing all the data needed to build file diffs from the root nodes
	/// </summary>
	public class MultiFileTaskWithSynchronizationRoots
	{
		public long Id { get; set; }
		public System.Guid ApiId { get; set; }
		public string Name { get; set; }
		public int? CredentialsId { get; set; }
		public long? SchedulesId { get; set; }
		public Status Status { get; set; }
		public List<SynchronizationRootWithUploadTasks> SynchronizationRootWithUploadTasks { get; set; }

		/// <summary>
		/// Wraps each synchronization root with its own empty upload task list;
		/// synchronizationRoots must not be null. Status is left unset.
		/// </summary>
		public MultiFileTaskWithSynchronizationRoots(long id, System.Guid apiId, string name, int? credentialsId, long? schedulesId, List<ISynchronizationRoot> synchronizationRoots)
		{
			Id = id;
			ApiId = apiId;
			Name = name;
			CredentialsId = credentialsId;
			SchedulesId = schedulesId;
			this.SynchronizationRootWithUploadTasks = new List<SynchronizationRootWithUploadTasks>();
			synchronizationRoots.ForEach(rootNode => this.SynchronizationRootWithUploadTasks.Add(new SynchronizationRootWithUploadTasks { SynchronizationRoot = rootNode, UploadTransferTasks = new List<IUploadTransferTask>() }));
		}
	}

	/// <summary>
	/// Pairs a root node with the upload tasks produced for it.
	/// </summary>
	public class SynchronizationRootWithUploadTasks
	{
		public ISynchronizationRoot SynchronizationRoot { get; set; }
		/// <summary>
		/// Doesn't have to be present in the database
		/// </summary>
		public List<IUploadTransferTask> UploadTransferTasks { get; set; }
	}
}
