using CoreStructure;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using System.Collections.Generic;

namespace SynchDb.DomainReposities.TrackedUSNJournals
{
    /// <summary>
    /// Interface describing a repository for USNJournalTrackingData instances.
    /// </summary>
    public interface ITrackedUSNJournalsRepository
    {
        /// <summary>
        /// Registers a new NTFS journal for synchronization or updates an existing record.
        /// </summary>
        /// <param name="trackingData">Tracking data to store in a database.</param>
        /// <param name="context">Database access options.</param>
        /// <exception cref="LocalDbException">ErrorIDs.DBUsnSynchInternal: Internal error of synchdb.</exception>
        /// <exception cref="LocalDbException">ErrorIDs.DBUsnSynchInternalFatal: Fatal error while accessing a database. Synchdb is
        /// probably broken.</exception>
        void AddUSNTrackingData(USNJournalTrackingData trackingData, IDbAccessOptions context = null);

        /// <summary>
        /// Gets a list of all NTFS journals monitored by a data synchronization system.
        /// </summary>
        /// <param name="context">Database access options.</param>
        /// <returns>Returns a list of all instances of USNJournalTrackingData known to a database.</returns>
        /// <exception cref="LocalDbException">ErrorIDs.DBUsnListLoadFailed: Fatal error of synchdb while accessing a database.
        /// Synchdb is probably broken.</exception>
        ICollection<USNJournalTrackingData> GetAllUSNTrackingData(IDbAccessOptions context = null);

        /// <summary>
        /// Updates information about a journal tracking information.
        /// </summary>
        /// <param name="trackingData">Journal tracking information to update in a database.</param>
        /// <param name="context">Database access options.</param>
        void UpdateUSNTrackingData(USNJournalTrackingData trackingData, IDbAccessOptions context = null);
    }
}
