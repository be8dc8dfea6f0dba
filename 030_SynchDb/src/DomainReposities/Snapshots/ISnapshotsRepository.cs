using CoreStructure;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using System.Collections.Generic;

namespace SynchDb.DomainReposities.Snapshots
{
    /// <summary>
    /// Interface describing a repository for SnapshotData instances.
    /// </summary>
    public interface ISnapshotsRepository
    {
        /// <summary>
        /// Adds an information about a newly created snapshot to an object that can
        /// access the synchronization database.
        /// </summary>
        /// <param name="snapshotData">Snapshot data object to save.</param>
        /// <param name="context">Object that can access the synchronization database. If null,
        /// an instance of LocalDbAccessObject is created and used.</param>
        void AddSnapshot(SnapshotData snapshotData, IDbAccessOptions context = null);

        /// <summary>
        /// Gets a list of all snapshots used for reading data.
        /// </summary>
        /// <param name="context">Object that can access the synchronization database.</param>
        /// <returns>Returns a list of all snapshots known to synchdb.</returns>
        /// <exception cref="LocalDbException">MSGID_DB_READING_SNAPSHOT_DATA: An error occurred while trying
        /// to create an instance of localDbContext or while accessing a database.</exception>
        ICollection<SnapshotData> GetAllSnapshots(IDbAccessOptions context = null);

        /// <summary>
        /// Deletes a snapshot data from a database.
        /// </summary>
        /// <param name="snapshot">Snapshot data to delete.</param>
        /// <param name="context">Database access options.</param>
        void DeleteSingleSnapshot(SnapshotData snapshot, IDbAccessOptions context = null);
    }
}
