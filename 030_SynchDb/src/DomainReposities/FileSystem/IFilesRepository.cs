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
	public interface IFilesRepository
	{
		/// <summary>
		/// A method for adding a new file to a database.
		/// </summary>
		/// <param name="elem">A file to be added to a database.</param>
		/// <param name="parent">The parent of the added file.</param>
		void AddFile(ISynchronizedFile elem, IbardDirectory parent, IDbAccessOptions dbOptions = null);

        /// <summary>
        /// Context overload that adds a file row inside the caller's transaction.
        /// </summary>
        void AddFile(IbardDirectory parent, IBardLocalPath localPath, IBardVisualRemotePath remotePath,
            DateTime modificationDate, LastTransferStatus lastTransferStatus, SynchronizationStatus status, long revision,
            long? databaseId, SynchEntitiesDbContext context);

        /// <summary>
		/// Gets the file with the given path from the database.
		/// </summary>
		/// <param name="path">The path to the file.</param>
		/// <param name="dbContext">The entities context to use for the operation.</param>
		/// <returns>
		/// A file object with the path as specified.
		/// </returns>
		IbardFile GetFile(IBardPath path, SynchEntitiesDbContext dbContext, bool doLock = false);

		/// <summary>
		/// Gets the file with the given path from the database.
		/// </summary>
		/// <param name="path">The path to the file.</param>
		/// /// <param name="doLock">Performs a select statement for update when enabled.</param>
		/// <returns>
		/// A file object with the path as specified.
		/// </returns>
		IbardFile GetFile(IBardPath path, IDbAccessOptions dbOptions = null, bool doLock = false);

        /// <summary>
        /// Returns file data only, not the tracked entity.
        /// </summary>
        ISynchronizedFile GetFileDataByLocalPath(IBardLocalPath pathToElement, IDbAccessOptions dbOptions = null);

        /// <summary>
        /// Returns the files directly under the given parent directory.
        /// </summary>
        ICollection<ISynchronizedFile> GetAllFilesDataByLocalPath(IBardLocalPath pathToParentDirectory, IDbAccessOptions dbOptions = null);

        /// <summary>
        /// Gets the parent id of the remote element with the given local path from the database.
        /// </summary>
        /// <param name="path">The path to the file.</param>
        /// <returns>The parent id of the file.</returns>
        long? GetRemoteParentIdByLocalPath(IBardLocalPath path, IDbAccessOptions context);

        /// <summary>
		/// A method for updating the hashsum for the concrete file.
		/// </summary>
		/// <param name="path">A path to the file.</param>
		/// <param name="hashsum">New hashsum.</param>
		void UpdateHashsum(IBardPath path, string hashsum, IDbAccessOptions dbOptions = null);

		/// <summary>
		/// A method for updating the encryption data for the concrete file.
		/// </summary>
		/// <param name="path">A path to the file.</param>
		/// <param name="nonce">A SHA512 hashsum.</param>
		void UpdateEncryptionNonce(IBardPath path, byte[] nonce, IDbAccessOptions dbOptions = null);

        /// <summary>
        /// Removal is tracked in the caller's context and stored when that context saves.
        /// </summary>
        void RemoveFile(IBardPath path, SynchEntitiesDbContext dbContext);

        /// <summary>
        /// String path overload; it checks whether a file row exists under this path.
        /// </summary>
        bool PathContainsFile(String path, IDbAccessOptions dbOptions = null);
        /// <summary>
        /// The string, local and remote overloads differ only in how the path is matched.
        /// </summary>
        bool FileExistsInDatabase(string path, IDbAccessOptions dbOptions = null);
        bool FileExistsInDatabase(IBardLocalPath path, IDbAccessOptions dbOptions);
        bool FileExistsInDatabase(IBardVisualRemotePath path, IDbAccessOptions dbOptions);

    }
}
