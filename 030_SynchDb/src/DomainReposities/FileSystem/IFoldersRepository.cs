using System;
using System.Collections.Generic;
using BaseStructures;
using CoreStructure;
using GarraNia.Paths;
using SynchDb.Models;

namespace SynchDb.DomainReposities.FileSystem
{
    /// <summary>
	/// Interface providing methods for management of the database table storing the backed-up file system structure registry.
	/// </summary>
    public interface IFoldersRepository
	{
		/// <summary>
		/// A method for adding a new folder to a database.
		/// </summary>
		/// <param name="elem">A folder to be added to a database.</param>
		/// <param name="parent">The parent of the added folder.</param>
		void AddFolder(IMutableSynchronizedFolder elem, IbardDirectory parent, IDbAccessOptions dbOptions = null);

		/// <summary>
		/// A method for adding a new directory to a database.
		/// </summary>
		/// <param name="parent">The parent of the added directory.</param>
		/// <param name="localPath">Local path of the element.</param>
		/// <param name="remotePath">Remote path of the element.</param>
		/// <param name="modificationDate">The date of the last modification of the element.</param>
		/// <param name="lastTransferStatus">The last transfer status of the element.</param>
		/// <param name="status">The current status of the element.</param>
		/// <param name="revision">The revision number of the element.</param>
		/// <param name="context">Database context we need to use according to the file environment access.</param>
		/// <returns>The resulting directory entity</returns>
        IbardDirectory AddFolder(IbardDirectory parent, IBardLocalPath localPath, IBardVisualRemotePath remotePath,
            DateTime modificationDate, LastTransferStatus lastTransferStatus, SynchronizationStatus status, long revision, long? databaseID,
            SynchEntitiesDbContext context);
        /// <summary>
        /// Creates every folder in the list between the root and the target in order and returns
        /// the last one created.
        /// </summary>
        IbardDirectory AddFolders(IbardDirectory firstParent, LinkedList<IBardLocalPath> foldersBetweenRootNode, SynchEntitiesDbContext context);
        /// <summary>
        /// Same as the context overload, with the context resolved from the options.
        /// </summary>
        IbardDirectory AddFolders(IbardDirectory firstParent, LinkedList<IBardLocalPath> foldersBetweenRootNode, IDbAccessOptions dbOptions = null);

		/// <summary>
		/// Gets the folder with the given path from the database.
		/// </summary>
		/// <param name="path">The path to the folder.</param>
		/// <returns>The folder object with the path as specified.</returns>
        IbardDirectory GetFolder(IBardPath path, SynchEntitiesDbContext dbContext);

		/// <summary>
		/// Gets the folder with the given path from the database.
		/// </summary>
		/// <param name="path">The path to the folder.</param>
		/// <returns>The folder object with the path as specified.</returns>
        IbardDirectory GetFolder(IBardPath path, IDbAccessOptions dbOptions = null);


        /// <summary>
        /// Returns null when no directory has this local path.
        /// </summary>
        long? GetDirectoryRemoteParentIdByLocalPath(IBardLocalPath path, IDbAccessOptions dbOptions = null);

        /// <summary>
        /// Looks the folder up by its remote id.
        /// </summary>
        ISynchronizedFolder GetFolderByRemoteId(long remoteId, IDbAccessOptions dbOptions = null);

        ICollection<ISynchronizedFolder> GetAllFoldersDataByLocalPath(IBardLocalPath pathToParentDirectory, IDbAccessOptions dbOptions = null);

        /// <summary>
		/// Gets the folder by the specified path without its files from the database.
		/// </summary>
		/// <param name="path">The path to the folder.</param>
		/// <returns>
		/// The folder object with the path as specified without the folder files.
		/// </returns>
        IbardDirectory GetFolderWithoutFiles(IBardPath path, IDbAccessOptions dbOptions = null);

        /// <summary>
        /// Removal is tracked in the caller's context.
        /// </summary>
        void RemoveDirectory(IbardDirectory dirToRemove, SynchEntitiesDbContext dbContext);

        /// <summary>
        /// Returns the number of ignored parent folders removed because they had no children left.
        /// </summary>
        int ClearIgnoredParentsWithNoChild(IMutableSynchronizedFolder dir, IDbAccessOptions dbOptions = null);

        /// <summary>
        /// String path overload checking for a directory row under this path.
        /// </summary>
        bool PathContainsDirectory(string path, IDbAccessOptions dbOptions = null);
        bool FolderExistsInDatabase(string path, IDbAccessOptions dbOptions = null);
        bool FolderExistsInDatabase(IBardLocalPath path, IDbAccessOptions dbOptions = null);
        bool FolderExistsInDatabase(IBardVisualRemotePath path, IDbAccessOptions dbOptions = null);
    }
}
