using System.ComponentModel.DataAnnotations;

#nullable disable

namespace SynchDb.Models
{
    /// <summary>
    /// Stores which USNJournal is being observed for which Synchronization Root,
    /// and the next record to be read, to avoid double reads/accuring of records being gone by the time of reading
    /// </summary>
    public class TrackedUsnjournals
    {
        /// <summary>
        /// Key of database entry
        /// </summary>
        public long ID { get; set; }
        /// <summary>
        /// Synchronization Root, whose volume is being observed
        /// </summary>
        public string SynchronizationRoot { get; set; }
        /// <summary>
        /// Id of the journal being observed
        /// </summary>
        public long JournalId { get; set; }
        /// <summary>
        /// Next record to be read in the next enumeration
        /// </summary>
        public long NextUsnrecord { get; set; }
    }
}
