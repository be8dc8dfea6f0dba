/*
 * Stores and queries root nodes, which pair a local path with a remote path and carry schedule,
 * credentials, filter, encryption and task links, in the RootNodes table of
 * SynchEntitiesDbContext. Most methods get a context through the inherited GetContext(dbOptions),
 * take a read or write lock for the RootNodes table from _lockManager, then query or change rows
 * and call SaveChanges inside that lock. Overloads that take a SynchEntitiesDbContext directly
 * take no lock and do not save, so the caller controls both. GetRootNodes, TryToGetRootNode,
 * SetFilter and UpdateTaskDatabaseId call GetContext without entering a lock.
 */
using System.Collections.Generic;
using System.Linq;
using SynchDb.Models;
using BaseStructures;
using CoreStructure.RemoteCommunication;
using GarraNia.Paths;
using NLog;
using SynchDb.DomainReposities.Locking;
using Helpers;
using CoreStructure;
using System;

namespace SynchDb.DomainReposities.FileBackup
{
    /// <summary>
    /// Repository for root node rows, built on DomainRepositoryBase, which supplies _lockManager
    /// and GetContext.
    /// </summary>
    public class RootNodesRepository : DomainRepositoryBase, IRootNodesRepository
    {
        /// <summary>
        /// Passed to every RootNode this class constructs.
        /// </summary>
        private readonly ILoggedUserContext _userContext;

        public RootNodesRepository(IDbAccessLockManager lockManager, ILogger logger,
                                   IContextFromOptionsRetriever contextRetriever,
                                   ILoggedUserContext userContext)
            : base(lockManager, logger, contextRetriever)
        {
            _userContext = userContext;
        }

        /// <summary>
        /// Builds the entity and adds it to the given context without locking or saving, so it is
        /// persisted only when the caller calls SaveChanges. IsEncrypted is stored as 1 or 0, and a
        /// null extraParameters leaves ParentFolderCloudId null.
        /// </summary>
        public void AddRoot(IBardLocalPath localPath,
                                   IBardVisualRemotePath remotePath,
                                   RemoteFileDescription remoteFileDescription,
                                   bool forceVSS,
                                   long? databaseId,
                                   long? scheduleId,
                                   int? credentialsId,
                                   bool twoWaySync,
                                   string userSid,
                                   long? filterId,
                                   long? multiFileTaskId,
                                   RootNodeExtraCreationParameters extraParameters,
                                   SynchEntitiesDbContext dbContext)
        {
            var rootNode = new RootNode(_userContext)
            {
                LocalPath = localPath.FullPath,
                RemotePath = remotePath.FullPath,
                Encrypt = remoteFileDescription.IsEncrypted ? 1 : 0,
                Compress = remoteFileDescription.CompressPackages,
                ForceVss = forceVSS,
                DatabaseID = databaseId,
                TwoWaySync = twoWaySync,
                UserSid = userSid,
                ParentFolderCloudId = extraParameters?.ParentFolderCloudId,
                FilterId = filterId,
                MultiFileTaskId = multiFileTaskId,

            };

            rootNode.IdSchedule = scheduleId;
            // A null or unknown credentialsId finds no row, so Credentials stays null instead of
            // failing.
            rootNode.Credentials = dbContext.Credentials.FirstOrDefault(c => c.Id == credentialsId);
            rootNode.Port = localPath.Port;

            dbContext.RootNodes.Add(rootNode);
        }

        /// <summary>
        /// Self-contained variant: the entity is filled in before the lock, and only the credential
        /// lookup, the add and the save run under the RootNodes write lock.
        /// </summary>
        public void AddRoot(IBardLocalPath localPath,
                                   IBardVisualRemotePath remotePath,
                                   RemoteFileDescription remoteFileDescription,
                                   bool forceVSS,
                                   long? databaseId,
                                   long? scheduleId,
                                   int? credentialsId,
                                   bool twoWaySync,
                                   string userSid,
                                   long? filterId,
                                   long? multiFileTaskId,
                                   RootNodeExtraCreationParameters extraParameters,
                                   IDbAccessOptions dbOptions = null)
        {
            var rootNode = new RootNode(_userContext)
            {
                LocalPath = localPath.FullPath,
                RemotePath = remotePath.FullPath
            };

            rootNode.Encrypt = remoteFileDescription.IsEncrypted ? 1 : 0;
            rootNode.Compress = remoteFileDescription.CompressPackages;
            rootNode.ForceVss = forceVSS;
            rootNode.DatabaseID = databaseId;
            rootNode.TwoWaySync = twoWaySync;
            rootNode.UserSid = userSid;
            rootNode.ParentFolderCloudId = extraParameters?.ParentFolderCloudId;
            rootNode.FilterId = filterId;
            rootNode.MultiFileTaskId = multiFileTaskId;


            rootNode.IdSchedule = scheduleId;
            rootNode.Port = localPath.Port;
            var newRootNode = rootNode;


            // The credential lookup reads from Credentials while holding only the RootNodes lock.
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.RootNodes)))
            {
                var dbContext = GetContext(dbOptions);
                newRootNode.Credentials = dbContext.Credentials.FirstOrDefault(c => c.Id == credentialsId);
                dbContext.RootNodes.Add(newRootNode);
                dbContext.SaveChanges();
            }
        }

        /// <summary>
        /// Takes no lock. AsEnumerable loads every row, then the list is typed as
        /// ISynchronizationRoot.
        /// </summary>
        public ICollection<ISynchronizationRoot> GetRootNodes(IDbAccessOptions dbOptions = null)
        {
            var dbContext = GetContext(dbOptions);
            return dbContext.RootNodes.AsEnumerable().ToList<ISynchronizationRoot>();
        }

        /// <summary>
        /// Same rows as GetRootNodes, but as concrete RootNode entities and read under the lock.
        /// </summary>
        public List<RootNode> GetRootNodeDbEntities(IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.RootNodes)))
            {
                var dbContext = GetContext(dbOptions);
                return dbContext.RootNodes.ToList();
            }
        }

        /// <summary>
        /// Matches on a plain prefix, so "C:\Data" also matches "C:\Data2".
        /// TwoWaySync is not filtered, so backup roots are returned too.
        /// </summary>
        public List<ISynchronizationRoot> GetRootNodesByPartialPath(string partialPath, IDbAccessOptions dbOptions = null)
        {
            // An empty partialPath matches every root, because every string starts with the empty
            // string.
            using (_lockManager.EnterReadLock(new LockOptions(TableType.RootNodes)))
            {
                var dbContext = GetContext(dbOptions);
                return dbContext.RootNodes.Where(x => x.LocalPath.StartsWith(partialPath)).AsEnumerable().ToList<ISynchronizationRoot>();
            }
        }

        public ISynchronizationRoot GetRootNode(long rootNodeId, IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.RootNodes)))
            {
                var dbContext = GetContext(dbOptions);
                // Returns null when the id is absent.
                return dbContext.RootNodes.SingleOrDefault(x => x.Id == rootNodeId);
            }
        }

        public ISynchronizationRoot GetRootNodeByRemoteId(long remoteId, IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.RootNodes)))
            {
                var dbContext = GetContext(dbOptions);
                // SingleOrDefault throws InvalidOperationException if two roots share this
                // DatabaseID, whatever their TwoWaySync value. GetFilesBackup narrows the same
                // lookup to one-way roots.
                return dbContext.RootNodes.SingleOrDefault(x => x.DatabaseID == remoteId);
            }
        }

        /// <summary>
        /// Lock-free helper for callers that already hold a context. FirstOrDefault returns one
        /// match even if several roots share the remote path.
        /// </summary>
        public ISynchronizationRoot GetRootNodeByRemotePath(IBardVisualRemotePath remotePath, SynchEntitiesDbContext dbContext)
        {
            return dbContext.RootNodes.FirstOrDefault(x => x.RemotePath == remotePath.FullPath);
        }

        /// <summary>
        /// Exact equality on the full path, unlike the prefix match in GetRootNodesByPartialPath.
        /// The caller owns locking and saving.
        /// </summary>
        public ISynchronizationRoot GetRootNodeByLocalPath(IBardLocalPath localPath, SynchEntitiesDbContext dbContext)
        {
            return dbContext.RootNodes.FirstOrDefault(x => x.LocalPath == localPath.FullPath);
        }

        /// <summary>
        /// Adds the read lock around the context-based overload.
        /// </summary>
        public ISynchronizationRoot GetRootNodeByLocalPath(IBardLocalPath localPath, IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.RootNodes)))
            {
                var dbContext = GetContext(dbOptions);
                return GetRootNodeByLocalPath(localPath, dbContext);
            }
        }

        public ISynchronizationRoot GetSyncRootNode(IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.RootNodes)))
            {
                var dbContext = GetContext(dbOptions);
                // The sync root is the two-way root that belongs to no multi-file task. If several
                // qualify, the query has no ordering, so which one comes back is not fixed.
                return dbContext.RootNodes.FirstOrDefault(x => x.TwoWaySync == true && x.MultiFileTaskId == null);
            }
        }

        public List<long> GetRootNodeIdsByScheduleId(long scheduleId, IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.RootNodes)))
            {
                var dbContext = GetContext(dbOptions);
                // Returns an empty list when no root uses this schedule.
                var rootNodeIds = dbContext.RootNodes.Where(x => x.IdSchedule == scheduleId).Select(x => x.Id).ToList();
                return rootNodeIds;
            }
        }

        public ISynchronizationRoot GetFilesBackup(long backupId, IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.RootNodes)))
            {
                var dbContext = GetContext(dbOptions);
                // Backups are the one-way roots (TwoWaySync false) with this DatabaseID. It throws
                // if two such rows exist and returns null if none does.
                return dbContext.RootNodes.SingleOrDefault(x => x.DatabaseID == backupId && x.TwoWaySync == false);
            }
        }

        public long? GetPort(string rootNodePath, IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.RootNodes)))
            {
                var dbContext = GetContext(dbOptions);
                // Matches the exact stored LocalPath string. When no row matches, FirstOrDefault
                // returns the default of the selected Port type.
                var port = dbContext.RootNodes.Where(x => x.LocalPath == rootNodePath).Select(x => x.Port).FirstOrDefault();
                return port;
            }
        }

        /// <summary>
        /// Takes no lock. It returns true only when a root's LocalPath equals localPath.FullPath
        /// exactly, and then sets rootNode to that root.
        /// </summary>
        public bool TryToGetRootNode(IBardLocalPath localPath, out ISynchronizationRoot rootNode, IDbAccessOptions dbOptions = null)
        {
            var dbContext = GetContext(dbOptions);
            rootNode = GetRootNodeByLocalPath(localPath, dbContext);

            return rootNode != null;
        }

        /// <summary>
        /// Takes no lock. If no root has this exact local path, rootNode is null and setting
        /// FilterID throws NullReferenceException.
        /// </summary>
        public void SetFilter(ISynchronizationRoot root, long? filterID, IDbAccessOptions dbOptions = null)
        {
            var dbContext = GetContext(dbOptions);
            var rootNode = GetRootNodeByLocalPath(root.LocalPath, dbContext);
            rootNode.FilterID = filterID;
            dbContext.SaveChanges();
        }

        /// <summary>
        /// Finds the root by exact local path inside the write lock. A missing root causes a
        /// NullReferenceException when IdSchedule is set.
        /// </summary>
        public void SetSchedule(ISynchronizationRoot root, long scheduleId, IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.RootNodes)))
            {
                var dbContext = GetContext(dbOptions);
                var rootNode = dbContext.RootNodes.FirstOrDefault(x => x.LocalPath == root.LocalPath.FullPath);

                rootNode.IdSchedule = scheduleId;
                dbContext.SaveChanges();
            }
        }

        /// <summary>
        /// EF Core Update attaches the passed entity and marks it modified, so every property of
        /// the passed object is written, including stale ones. A detached object from another
        /// context can be passed.
        /// </summary>
        public void UpdateRootNode(RootNode rootNode, IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.RootNodes)))
            {
                var dbContext = GetContext(dbOptions);
                dbContext.RootNodes.Update(rootNode);
                dbContext.SaveChanges();
            }

        }

        public void UpdateTaskDatabaseId(IBardLocalPath localPath, long? databaseID, IDbAccessOptions dbOptions = null)
        {
            var dbContext = GetContext(dbOptions);
            var rootNode = GetRootNodeByLocalPath(localPath, dbContext);
            // Throws InvalidOperationException when databaseID is null, and NullReferenceException
            // when no root matches. The value is written to RemoteId.
            rootNode.RemoteId = databaseID.Value;
            dbContext.SaveChanges();
        }

        public void UpdateBackupCounter(IBardVisualRemotePath targetRemotePath, long backupCounter, IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.RootNodes)))
            {
                var dbContext = GetContext(dbOptions);
                var rootNode = dbContext.RootNodes.FirstOrDefault(t => t.RemotePath == targetRemotePath.FullPath);

                // Unlike SetSchedule, a missing root is ignored quietly and nothing is saved.
                if (rootNode is null)
                    return;

                rootNode.BackupCounter = backupCounter;
                dbContext.SaveChanges();
            }
        }

        public void UpdateActiveSyncFlag(IBardLocalPath localPath, bool activeSyncFlag, IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.RootNodes)))
            {
                var dbContext = GetContext(dbOptions);
                var rootNode = dbContext.RootNodes.FirstOrDefault(t => t.LocalPath == localPath.FullPath);
                // No root at this exact local path means no change and no save.
                if (rootNode is null)
                    return;

                rootNode.ActiveSyncNeeded = activeSyncFlag;
                dbContext.SaveChanges();
            }
        }

        public void UpdateCredentialsId(ISynchronizationRoot root, int? credentialsId, long? multiFileTaskId = null, IDbAccessOptions dbOptions = null)
        {
            // Locks Credentials as well, because it reads a credentials row while writing the root
            // and possibly a multi-file task.
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.Credentials, TableType.RootNodes)))
            {
                var dbContext = GetContext(dbOptions);
                var newCredentials = dbContext.Credentials.FirstOrDefault(c => c.Id == credentialsId);
                var rootNode = GetRootNodeByRemotePath(root.TargetRemotePath, dbContext);
                // A null credentialsId clears the credentials. Throws NullReferenceException if
                // credentialsId is unknown, or if no root matches the remote path.
                rootNode.CredentialsId = credentialsId.HasValue ? newCredentials.Id : null;

                if (multiFileTaskId.HasValue)
                {
                    // Single throws InvalidOperationException if no task has this id.
                    var task = dbContext.MultiFileTasks.Single(x => x.Id == multiFileTaskId);
                    // Keeps the task's credentials equal to the root's, so both are set or both
                    // are cleared in the same SaveChanges.
                    task.CredentialsId = credentialsId.HasValue ? newCredentials.Id : null;
                }
                dbContext.SaveChanges();
            }
        }

        public void UpdateEncryption(ISynchronizationRoot root, long encryption, IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.RootNodes)))
            {
                var dbContext = GetContext(dbOptions);
                // Looks up by exact local path and throws NullReferenceException if none matches.
                // It writes the Encrypted property, which AddRoot does not set.
                var rootNode = GetRootNodeByLocalPath(root.LocalPath, dbContext);
                rootNode.Encrypted = encryption;
                dbContext.SaveChanges();
            }
        }

        public void UpdateFileTasksSchedule(IList<long> taskRemoteId, long scheduleId, IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.RootNodes)))
            {
                var dbContext = GetContext(dbOptions);
                // Selects roots whose DatabaseID is in taskRemoteId. For example, ids [5, 7] with
                // scheduleId 3 give every root with DatabaseID 5 or 7 an IdSchedule of 3, even
                // when several roots share one id. An empty list changes nothing.
                var fileBackupTasks = dbContext.RootNodes.Where(t => taskRemoteId.Contains(t.DatabaseID.Value));
                foreach (var fileBackupTask in fileBackupTasks)
                {
                    fileBackupTask.IdSchedule = scheduleId;
                }
                dbContext.SaveChanges();
            }
        }


        public void DeleteRootNode(long id, IDbAccessOptions dbOptions = null)
        {
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.RootNodes)))
            {
                var dbContext = GetContext(dbOptions);
                // Single throws InvalidOperationException if the id is absent, so deleting a root
                // twice fails on the second call.
                var rootNode = dbContext.RootNodes.Single(x => x.Id == id);
                dbContext.RootNodes.Remove(rootNode);

                dbContext.SaveChanges();
            }
        }
    }
}
