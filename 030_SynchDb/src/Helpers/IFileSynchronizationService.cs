using BaseStructures;
using CoreStructure;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using CoreStructure.RemoteCommunication;
using GarraNia.Paths;
using System;
using System.Collections.Generic;

namespace SynchDb.Helpers
{
    /// <summary>
    /// A service that provides access to synchronization hierarchies.
    /// </summary>
    public interface IFileSynchronizationService
    {

        /// <summary>
        /// Finds a synchronization root node that is for a given file system path
        /// a direct or indirect parent.
        /// </summary>
        /// <param name="localPath">A local path of which a parent is
        /// checked.</param>
        /// <param name="dbOptions">Options of database access.</param>
        /// <returns>Returns a root node if a given path is the root path itself,
        /// a direct child or indirect child of a known tree, null if
        /// there is no parent for a given path.</returns>
        ISynchronizationRoot FindParentRootNodeByLocalPath(IBardLocalPath localPath, IDbAccessOptions dbOptions = null);


        /// <summary>
        /// Finds a synchronization root node that is for a given remote path a direct or indirect parent.
        /// </summary>
        /// <param name="remotePath">A remote path of which a parent is checked.</param>
        /// <returns>Returns a root node if a given path is the root path itself, 
        /// a direct child or indirect child of a known tree, null if
        /// there is no parent for a given path.</returns>
        /// <param name="dbOptions">Options of database access.</param>
        ISynchronizationRoot FindParentRootNodeByRemotePath(IBardVisualRemotePath remotePath, IDbAccessOptions dbOptions = null);

        /// <summary>
        /// Creates a new synchronization tree in a database and adds it to the internal root node list.
        /// Requires, that local and remote paths supplied as arguments are not children of any existing
        /// synchronization trees.
        /// </summary>
        /// <param name="path">A local path of a new synchronization tree.</param>
        /// <param name="remotePath">A remote path of a new synchronization tree.</param>
        /// <param name="localStatus">A local status of a new synchronization tree.</param>
        /// <param name="remoteFileDescription">A description of a remote file system element.</param>
        /// <param name="forceVSS">A true value indicates that Volume Shadow Copy should be 
        /// always used for access to a local file when transferring it.</param>
        /// <param name="transferStatus">A transfer status of a new synchronization tree.</param>
        /// <param name="modificationTime">Remote modification time.</param>
        /// <param name="databaseId">
        /// An identifier of an instance of SynchronizedFileModel in a database.
        /// Must be specified, if a root node is created from existing (already synchronized)
        /// elements.
        /// </param>
        /// <param name="scheduleId">A database id of a schedule that this root node belongs to, if the root node
        /// belongs to a schedule, otherwise null (classic tasks).</param>
        /// <param name="credentialsId">A database id of a credentials instance for the root node.</param>
        /// <param name="twoWaySync">Indicates if the root node is two-way sync.</param>
        /// <param name="filterId">Id of a filter applicable to this tree.</param>
        /// <param name="multiFileTaskId">Id of a multi-file task for a root node.</param>
        /// <param name="extraCreationParameters">Extra creation parameters used for special
        /// operations that are sometimes necessary, vhich are rarely used when
        /// creating an ordinary synchronization tree.</param>
        /// <param name="dbOptions">Options of database access.</param>
        void AddToSynchronizationAsRoot(
            IBardLocalPath path,
            IBardVisualRemotePath remotePath,
            LocalElementStatus localStatus,
            RemoteFileDescription remoteFileDescription,
            bool forceVSS,
            LastTransferStatus transferStatus,
            DateTime modificationTime,
            long? databaseId,
            long? scheduleId,
            int? credentialsId,
            bool twoWaySync,
            long? filterId,
            long? multiFileTaskId,
            RootNodeExtraCreationParameters extraCreationParameters,
            IDbAccessOptions dbOptions = null);


        /// <summary>
        /// Adds a path to synchronization trees. Requires a path to be a child of a root path
        /// of a synchronization tree.
        /// </summary>
        /// <param name="path">Path to add.</param>
        /// <param name="localStatus">Local status of a path.</param>
        /// <param name="transferStatus">Transfer status of a path.</param>
        /// <param name="modificationTime">Modification time of a file or directory described be the 
        /// path.</param>
        /// <param name="databaseId">Id of a database record added for this non-root node.</param>
        /// <param name="dbOptions">Options of database access.</param>
        void AddToSynchronizationAsNonRoot(
            IBardLocalPath path,
            LocalElementStatus localStatus,
            LastTransferStatus transferStatus,
            DateTime modificationTime,
            long? databaseId,
            IDbAccessOptions dbOptions = null);

        /// <summary>
        /// Adds a list of file system elements to synchronization trees. 
        /// Requires a path to be a child of a root path
        /// of a synchronization tree.
        /// </summary>
        /// <param name="elements">A collection of elements to add.</param>
        /// <param name="directoriesInDatabase">A collection of synchronized directories in a database.</param>
        /// <param name="dbOptions">Options of database access.</param>
        void AddToSynchronizationAsNonRoot(
            ICollection<NonRootElement> elements,
            ICollection<ISynchronizedElement> directoriesInDatabase,
            IDbAccessOptions dbOptions = null);



        /// <summary>
        /// Removes a path from synchronization. Must exist as a root node or a node in 
        /// synchronization.
        /// </summary>
        /// <param name="localPath">Path to remove from synchronization.</param>
        /// <param name="dbOptions">Options of database access.</param>

        void RemoveFromSynchronization(IBardLocalPath localPath, IDbAccessOptions dbOptions = null);

    }
}
