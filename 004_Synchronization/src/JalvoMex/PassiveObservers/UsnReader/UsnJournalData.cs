/*
 * Read-only view over a native journal state structure obtained by UsnJournalReader.QueryJournal;
 * each property forwards one field of the stored copy.
 */
namespace JalvoMex.PassiveObservers.UsnReader
{
    class UsnJournalData
    {
        private USN_JOURNAL_DATA _decoratedJournalData;

        public long AllocationDelta { get { return _decoratedJournalData.AllocationDelta; } }

        public long FirstUsn { get { return _decoratedJournalData.FirstUsn; } }

        public long LowestValidUsn { get { return _decoratedJournalData.LowestValidUsn; } }

        public long MaximumSize { get { return _decoratedJournalData.MaximumSize; } }

        public long NextUsn { get { return _decoratedJournalData.NextUsn; } }

        public long MaxUsn { get { return _decoratedJournalData.MaxUsn; } }

        /// <summary>
        /// Identifies the journal instance; ReadJournal passes it in every read request and
        /// DeleteJournal needs it to address the deletion.
        /// </summary>
        public ulong UsnJournalID { get { return _decoratedJournalData.UsnJournalID; } }

        internal UsnJournalData(USN_JOURNAL_DATA usnJournalDataNative)
        {
            _decoratedJournalData = usnJournalDataNative;
        }

    }
}
