/*
 * Declares access to root node records, which are the synchronization roots of file backups. Most
 * members take an optional IDbAccessOptions. A few take a SynchEntitiesDbContext directly, so they
 * run inside a context the caller already holds. Reads return the ISynchronizationRoot
 * abstraction, except GetRootNodeDbEntities, which returns RootNode entities; UpdateRootNode takes
 * such an entity back. A root can be found by id, remote id, local or remote path, partial path,
 * backup id or schedule.
 */
using System.Collections.Generic;
using CoreStructure;
using CoreStructure.RemoteCommunication;
using SynchDb.Models;

namespace SynchDb.DomainReposities.FileBackup
{
	/// <summary>
	/// Interface providing methods operating on the root node data in a database. 
	/// </summary>
	public interface IRootNodesRepository
	{
        /// <summary>
        /// Context-bound form of AddRoot. Each of the nullable ids (database, schedule,
        /// credentials, filter and multi-file task) may be left unset.
        /// </summary>
        void AddRoot(GarraNia.Paths.IBardLocalPath localPath, GarraNia.Paths.IBardVisualRemotePath remotePath, RemoteFileDescription remoteFileDescription, bool forceVSS, long? databaseId, long? scheduleId,
            int? credentialsId, bool twoWaySync, string userSid, long? filterId, long? multiFileTaskId, RootNodeExtraCreationParameters extraParameters,
            SynchEntitiesDbContext dbContext);

        /// <summary>
        /// Takes the same parameters as the overload above, but describes database access with
        /// optional IDbAccessOptions instead of a live context.
        /// </summary>
        void AddRoot(GarraNia.Paths.IBardLocalPath localPath, GarraNia.Paths.IBardVisualRemotePath remotePath, RemoteFileDescription remoteFileDescription, bool forceVSS, long? databaseId, long? scheduleId,
            int? credentialsId, bool twoWaySync, string userSid, long? filterId, long? multiFileTaskId, RootNodeExtraCreationParameters extraParameters,
            IDbAccessOptions dbOptions = null);

        ICollection<BaseStructures.ISynchronizationRoot> GetRootNodes(IDbAccessOptions context = null);

        List<RootNode> GetRootNodeDbEntities(IDbAccessOptions dbOptions = null);

        /// <summary>
        /// Roots whose path matches the partial path are returned.
        /// </summary>
        List<BaseStructures.ISynchronizationRoot> GetRootNodesByPartialPath(string partialPath,
            IDbAccessOptions dbOptions = null);

        BaseStructures.ISynchronizationRoot GetRootNode(long rootNodeId, IDbAccessOptions context = null);

        BaseStructures.ISynchronizationRoot GetRootNodeByRemoteId(long remoteId, IDbAccessOptions dbOptions = null);
        /// <summary>
        /// This lookup exists only in a context-bound form, so the caller must supply a
        /// SynchEntitiesDbContext.
        /// </summary>
        BaseStructures.ISynchronizationRoot GetRootNodeByRemotePath(GarraNia.Paths.IBardVisualRemotePath remotePath, SynchEntitiesDbContext dbContext);

        BaseStructures.ISynchronizationRoot GetRootNodeByLocalPath(GarraNia.Paths.IBardLocalPath localPath, SynchEntitiesDbContext dbContext);

        BaseStructures.ISynchronizationRoot GetRootNodeByLocalPath(GarraNia.Paths.IBardLocalPath localPath, IDbAccessOptions context = null);

        BaseStructures.ISynchronizationRoot GetFilesBackup(long backupId, IDbAccessOptions context = null);

        BaseStructures.ISynchronizationRoot GetSyncRootNode(IDbAccessOptions context = null);

		/// <summary>
		/// Unlike most members here, the options argument is required.
		/// </summary>
		List<long> GetRootNodeIdsByScheduleId(long scheduleId, IDbAccessOptions context);

        long? GetPort(string rootNodePath, IDbAccessOptions context = null);

        /// <summary>
        /// Try-pattern form of the lookup by local path; the bool result says whether rootNode was
        /// filled.
        /// </summary>
        bool TryToGetRootNode(GarraNia.Paths.IBardLocalPath localPath, out BaseStructures.ISynchronizationRoot rootNode, IDbAccessOptions context = null);

        void UpdateRootNode(RootNode rootNode, IDbAccessOptions dbOptions = null);
        void UpdateTaskDatabaseId(GarraNia.Paths.IBardLocalPath localPath, long? databaseID, IDbAccessOptions context = null);

        /// <summary>
        /// The multi-file task id is optional and defaults to null.
        /// </summary>
        void UpdateCredentialsId(BaseStructures.ISynchronizationRoot root, int? credentialsID, long? multiFileTaskId = null,
            IDbAccessOptions context = null);

        void SetFilter(BaseStructures.ISynchronizationRoot root, long? filterID, IDbAccessOptions context = null);
        void UpdateActiveSyncFlag(GarraNia.Paths.IBardLocalPath localPath, bool activeSyncFlag, IDbAccessOptions context = null);

        void UpdateBackupCounter(GarraNia.Paths.IBardVisualRemotePath targetRemotePath, long backupCounter, IDbAccessOptions context = null);
        void SetSchedule(BaseStructures.ISynchronizationRoot root, long scheduleId, IDbAccessOptions context);

        void UpdateEncryption(BaseStructures.ISynchronizationRoot root, long encryption, IDbAccessOptions dbOptions = null);

        /// <summary>
        /// Takes a list of remote task ids at once and applies one schedule id to all of them.
        /// </summary>
        void UpdateFileTasksSchedule(IList<long> taskRemoteId, long scheduleId, IDbAccessOptions context = null);
        void DeleteRootNode(long id, IDbAccessOptions dbOptions = null);
	}
}
