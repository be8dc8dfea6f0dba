/*
 * Counters filled in by UsnJournalReader.ReadJournal: total bytes returned by read calls and the
 * number of records parsed.
 */
namespace JalvoMex.PassiveObservers.UsnReader
{
    class UsnJournalStatistics
    {
        public long BytesReceived { get; internal set; }

        public long EntriesReceived { get; internal set; }
    }
}
