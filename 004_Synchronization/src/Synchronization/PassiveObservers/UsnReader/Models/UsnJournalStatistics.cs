/*
 * Counters filled by ReadJournal: bytes received from reads and records parsed.
 */
namespace Synchronization.PassiveObservers.UsnReader.Models
{
    internal class UsnJournalStatistics
    {
        public long BytesReceived { get; internal set; }
        public long EntriesReceived { get; internal set; }
    }
}
