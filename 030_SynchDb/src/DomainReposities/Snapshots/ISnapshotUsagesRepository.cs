using CoreStructure;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using System.Collections.Generic;

namespace SynchDb.DomainReposities.Snapshots
{
    /// <summary>
    /// A public interface of a repository for snapshot usage records.
    /// </summary>
    public interface ISnapshotUsagesRepository
    {
        /// <summary>
        /// Gets all snapshot usages known to synchdb.
        /// </summary>
        /// <param name="context">Database access options.</param>
        /// <returns>Returns the list snapshot usages known to synchdb.</returns>
        ICollection<SnapshotUsageData> GetAllSnapshotUsages(IDbAccessOptions context = null);

        /// <summary>
        /// Adds an information about a created snapshot to an object that can
        /// access a synchronization database.
        /// </summary>
        /// <param name="snapshotUsage">Snapshot usage information.</param>
        /// <param name="context">Database access options.</param>
        /// <exception cref="LocalDbException">MSGID_SNAPSHOT_USAGE_RECORDING: An error occurred while trying
        /// to create an instance of localDbContext or while accessing a database.</exception>
        void AddSnapshotUsage(SnapshotUsageData snapshotUsage, IDbAccessOptions context = null);

        /// <summary>
        /// Deletes a snapshot usage record from a database.
        /// </summary>
        /// <param name="snapshotUsage">Snapshot usage record to delete.</param>
        /// <param name="context">Database access options</param>
        void DeleteSnapshotUsage(SnapshotUsageData snapshotUsage, IDbAccessOptions context = null);
    }
}
