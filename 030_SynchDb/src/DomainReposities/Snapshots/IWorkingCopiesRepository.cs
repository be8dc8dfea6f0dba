using CoreStructure;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using System.Collections.Generic;

namespace SynchDb.DomainReposities.Snapshots
{
    /// <summary>
    /// Interface describing a repository for WorkingCopyData instances.
    /// </summary>
    public interface IWorkingCopiesRepository
    {
        /// <summary>
        /// Gets all working copies known to synchdb.
        /// </summary>
        /// <param name="context">Database access options.</param>
        /// <returns>Returns all working copies known to synchdb. If synchdb does not know any working
        /// copies, an empty list is returned.</returns>
        /// <exception cref="LocalDbException">InternalExceptionId.DatabaseReading: Something unexpected occurred
        /// while accessing a database or while trying to create an instance of LocalDbAccessObject.</exception>
        ICollection<WorkingCopyData> GetAllWorkingCopies(IDbAccessOptions context = null);

        /// <summary>
        /// Updates an information about a single working copy in a database.
        /// </summary>
        /// <param name="workingCopy">Working copy instance to update in the database.</param>
        /// <param name="context">Database access options.</param>
        void UpdateWorkingCopy(WorkingCopyData workingCopy, IDbAccessOptions context = null);

        /// <summary>
        /// Deletes a single working copy in a database.
        /// </summary>
        /// <param name="workingCopy">Working copy instance to delete in the database.</param>
        /// <param name="context">Database access options.</param>
        void DeleteSingleWorkingCopy(WorkingCopyData workingCopy, IDbAccessOptions context = null);
    }
}
