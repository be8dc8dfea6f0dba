/*
 * Holds the USN journal position kept for one synchronization root: the journal id and the next
 * record number to read, plus an optional database id.
 */
using GarraNia.Paths;

namespace CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements
{
	public class USNJournalTrackingData
	{
		public USNJournalTrackingData(IBardVisualRemotePath synchronizationRoot, ulong journalId, long nextUSNRecord)
		{
			JournalID = journalId;
			NextUSNRecord = nextUSNRecord;
			SynchronizationRoot = synchronizationRoot;
		}

		/// <summary>
		/// Chains to the three-argument constructor first, then sets the id, which otherwise stays
		/// 0.
		/// </summary>
		public USNJournalTrackingData(long id, IBardVisualRemotePath synchronizationRoot, ulong journalId, long nextUSNRecord)
			: this(synchronizationRoot, journalId, nextUSNRecord)
		{
			Id = id;
		}

		public long Id
		{
			get;
			set;
		}

		public IBardVisualRemotePath SynchronizationRoot
		{
			get;
			set;
		}

		public ulong JournalID
		{
			get;
			set;
		}

		public long NextUSNRecord
		{
			get;
			set;
		}
	}
}
