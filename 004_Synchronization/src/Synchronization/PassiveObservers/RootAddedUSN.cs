/*
 * Handles a newly added USN-observed root. Where the base class updates existing journal tracking
 * data, this inserts a new record holding the root's target remote path, the journal ID and the
 * next USN.
 */
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using Synchronization.ObserversCommon.Models;

namespace Synchronization.PassiveObservers
{
    internal class RootAddedUSN : RootProcessedUSN
    {
        public RootAddedUSN(ObservedRoot observedRoot, USNObserverHelper helper)
            : base(observedRoot, helper)
        { }

        public override void OnJournalChangesProtected(long nextUSNNumber, ulong journalID)
        {
            var journalResult = new USNJournalTrackingData(RootNode.TargetRemotePath, journalID, nextUSNNumber);
            observerHelper.InsertTrackingData(journalResult);
        }
    }
}
