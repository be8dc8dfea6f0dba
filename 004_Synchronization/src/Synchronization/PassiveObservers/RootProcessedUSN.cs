/*
 * Carries one observed root through a USN journal pass, together with its stored tracking data and
 * a helper that persists that data. After the journal is read, OnJournalChangesProtected saves the
 * new journal position.
 */
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.HighLevel.BGSynchronizationManagement.Enums;
using Synchronization.ObserversCommon.Models;
using System;

namespace Synchronization.PassiveObservers
{
    internal class RootProcessedUSN : ObservedRootProcessed
    {
        protected USNObserverHelper observerHelper;

        public RootProcessedUSN(ObservedRoot obsevedPath, USNObserverHelper helper)
            : base(obsevedPath)
        {
            // A null helper throws at construction.
            observerHelper = helper ?? throw new ArgumentNullException("helper");
        }

        public USNJournalTrackingData JournalTrackingData { get; set; }

        public IQuickFSTree WorkingTree { get; } =
            new UsnJorunalReader.Exceptions.QuickFSTree();

        /// <summary>
        /// JournalTrackingData must be set first. This writes the new position into that record and
        /// stores it through the helper.
        /// </summary>
        public virtual void OnJournalChangesProtected(long nextUSNNumber, ulong journalID)
        {
            JournalTrackingData.NextUSNRecord = nextUSNNumber;
            JournalTrackingData.JournalID = journalID;
            observerHelper.UpdateTrackingData(JournalTrackingData);
        }
    }
}
