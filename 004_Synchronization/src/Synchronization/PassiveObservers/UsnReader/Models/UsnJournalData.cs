/*
 * Read-only wrapper over a native USN_JOURNAL_DATA structure returned by a journal query, exposing
 * each of its fields as a property.
 */
namespace Synchronization.PassiveObservers.UsnReader.Models
{
    /// <summary>
    /// A decorator class simplyfing access to native USN journal data structure wrapped in it.
    /// </summary>
    internal class UsnJournalData
    {
        #region [ Fields ]

        /// <summary>
        /// Holds a copy of the struct taken at construction, so the values describe the journal
        /// only as it was at that query.
        /// </summary>
        private USN_JOURNAL_DATA _decoratedJournalData;

        #endregion [ Fields ]

        #region [ Properties ]

        public long AllocationDelta
        {
            get { return _decoratedJournalData.AllocationDelta; }
        }
        public long FirstUsn
        {
            get { return _decoratedJournalData.FirstUsn; }
        }
        public long LowestValidUsn
        {
            get { return _decoratedJournalData.LowestValidUsn; }
        }
        public long MaximumSize
        {
            get { return _decoratedJournalData.MaximumSize; }
        }
        public long NextUsn
        {
            get { return _decoratedJournalData.NextUsn; }
        }
        public long MaxUsn
        {
            get { return _decoratedJournalData.MaxUsn; }
        }
        public ulong UsnJournalID
        {
            get { return _decoratedJournalData.UsnJournalID; }
        }
        #endregion [ Properties ]

        /// <summary>
        /// QueryJournal calls this after reading the query result back from native memory.
        /// </summary>
        internal UsnJournalData(USN_JOURNAL_DATA usnJournalDataNative)
        {
            _decoratedJournalData = usnJournalDataNative;
        }
    }
}
