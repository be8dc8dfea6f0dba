using System;
using System.Collections.Generic;
using BaseStructures;
using CoreStructure;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using GarraNia.Paths;
using SynchDb.Models;

namespace SynchDb.DomainReposities.FileSystem
{
	/// <summary>
	/// Interface providing methods for management of the database table storing the backed-up file system structure registry.
	/// </summary>
	public interface IFileStructureElementsRepository
	{
		/// <summary>
		/// Adds a new synchronized element to a database.
		/// </summary>
		/// <param name="elem">An element to be added.</param>
		/// <param name="parent">The parent of the added element.</param>
		void AddElement(IMutableSynchronizedElement elem, IbardDirectory parent, IDbAccessOptions dbOptions = null);

        /// <summary>
        /// Context overload that adds the element inside the caller's unit of work; databaseId may
        /// be null.
        /// </summary>
        void AddElement(IBardLocalPath localPath, IBardVisualRemotePath remotePath, LocalElementStatus localStatus, IbardDirectory parent, DateTime modificationTime, long? databaseId, LastTransferStatus transferStatus, SynchEntitiesDbContext dbContext);

        /// <summary>
		/// A method for getting basic element data without loading child elements.
		/// </summary>
		/// <param name="remotePath">Remote path of the element.</param>
		/// <param name="element">Relevant data.</param>
		/// <returns>True if the data is retrieved, otherwise false.</returns>
		bool TryGetElementDataByRemotePath(IBardVisualRemotePath remotePath, out ISynchronizedElement element, IDbAccessOptions dbOptions = null);

		/// <summary>
		/// A method for getting basic element data without loading child elements.
		/// </summary>
		/// <param name="localPath">Local path of the element.</param>
		/// <param name="element">Relevant data.</param>
		/// <returns>True if the data is retrieved, otherwise false.</returns>
		bool TryGetElementDataByLocalPath(IBardLocalPath localPath, out ISynchronizedElement element, IDbAccessOptions dbOptions = null);

		/// <summary>
		/// Returns null when no element has this local path.
		/// </summary>
		long? GetElementIdByLocalPath(IBardLocalPath localPath, IDbAccessOptions dbOptions = null);

		/// <summary>
		/// A method for getting basic element data without loading child elements using the remote path.
		/// </summary>
		/// <param name="remotePath">Remote path of the element.</param>
		/// <returns>Relevant data.</returns>
		IMutableSynchronizedElement GetElementDataByRemotePath(IBardVisualRemotePath remotePath, IDbAccessOptions dbOptions = null);


        /// <summary>
        /// Context overload so the read sees pending changes in the caller's context.
        /// </summary>
        IMutableSynchronizedElement GetElementDataByLocalPath(IBardLocalPath localPath, SynchEntitiesDbContext dbContext);

        /// <summary>
        /// A method for getting basic element data without loading child elements using the local path.
        /// </summary>
        /// <param name="localPath">Local path of the element.</param>
        /// <returns>Relevant data.</returns>
        IMutableSynchronizedElement GetElementDataByLocalPath(IBardLocalPath localPath, IDbAccessOptions dbOptions = null);

        /// <summary>
        /// Applies many transfer status changes in one batch instead of one call per element.
        /// </summary>
        void UpdateTransferStatus_BatchUpdate(IList<UpdateTransferStatusData> data, IDbAccessOptions dbOptions);

		/// <summary>
		/// Updates the property "Transfer status" of the element.
		/// </summary>
		/// <param name="localPath">The path to the element.</param>
		/// <param name="transferStatus">New transfer status.</param>
		void UpdateTransferStatusByLocalPath(IBardLocalPath localPath,
			LastTransferStatus transferStatus, IDbAccessOptions context = null);

		/// <summary>
		/// Batch overload that matches each element by its local path.
		/// </summary>
		void UpdateTransferStatusByLocalPath(List<NonRootElement> elementsToUpdate, IDbAccessOptions dbOptions = null);

		/// <summary>
		/// Updates the revision number for the element in the database.
		/// </summary>
		/// <param name="path">The path to the element.</param>
		/// <param name="revision">The new revision number to assign.</param>
		void UpdateRevision(IBardPath path, long revision, IDbAccessOptions dbOptions = null);

		void UpdateModificationDateByLocalPath(IBardLocalPath localPath, DateTime date, IDbAccessOptions dbOptions = null);
        void UpdateDatabaseId(IBardLocalPath localPath, long? dbId, IDbAccessOptions dbOptions = null);

        /// <summary>
        /// Re-enables tracking of an element marked as ignored, setting its status and modification
        /// time.
        /// </summary>
        void TurnOnSynchronizationOnIgnoredElement(IBardLocalPath path, LastTransferStatus transferStatus,
            DateTime modificationTime, IDbAccessOptions dbOptions = null);

		/// <summary>
		/// Removes an element from a database.
		/// </summary>
		/// <param name="path">A path to the element to be removed.</param>
		void DeleteElement(IBardPath path, IDbAccessOptions dbOptions = null);

		/// <summary>
		/// Checks if the specific directory is a part of a backup.
		/// </summary>
		/// <param name="path">A path to the element.</param>
		/// <returns>True if the specific directory is a part of a backup, otherwise false.</returns>
		bool DirectoryIsPartOfBackup(string path, IDbAccessOptions dbOptions = null);

        /// <summary>
        /// Reads wether the element identified by the path is synchronized.
        /// </summary>
        /// <param name="localPath">The path identifying the element.</param>
        /// <returns>True if the element is synchronized, otherwise false.</returns>
        bool IsSynchronized(IBardLocalPath localPath, IDbAccessOptions dbOptions = null);
	}
}
