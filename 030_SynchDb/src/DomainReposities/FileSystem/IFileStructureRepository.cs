using System.Collections.Generic;
using BaseStructures;
using CoreStructure;
using GarraNia.Paths;


namespace SynchDb.DomainReposities.FileSystem
{
	/// <summary>
	/// Interface providing methods for management of the database table storing the backed-up file system structure registry.
	/// </summary>
	public interface IFileStructureRepository
	{
		/// <summary>
		/// Gets the data on all the elements below the current path.
		/// </summary>
		/// <param name="localPath">A path to an object.</param>
		/// <returns>
		/// Basic data on all synchronized elements below the current element.
		/// </returns>
		ICollection<ISynchronizedElement> GetAllElementsBelow(IBardLocalPath localPath);
        /// <summary>
        /// Returns only the elements below the path that are flagged as modified.
        /// </summary>
        ICollection<ISynchronizedElement> GetModifiedElementsBelow(IBardLocalPath localPath, IDbAccessOptions dbOptions = null);

        /// <summary>
        /// Gets the data on all the files below the current path.
        /// </summary>
        /// <param name="localPath">A path to an object.</param>
        /// <returns>Basic data on all synchronized files below the current element.</returns>
        ICollection<ISynchronizedFile> GetAllFilesBelow(IBardLocalPath localPath, IDbAccessOptions dbOptions = null);

        /// <summary>
        /// uses context/active transaction.
        /// </summary>
        ICollection<ISynchronizedFolder> GetAllFoldersBelow(IBardLocalPath localPath, IDbAccessOptions context = null);
	}
}
