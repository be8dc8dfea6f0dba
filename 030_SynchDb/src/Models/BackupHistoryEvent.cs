/*
 * Entity row for one event in a backup's history. It is keyed by BackupHistoryId and linked to its
 * task occurrence, and it holds the event type, severity, details and time.
 */
using System;
using System.ComponentModel.DataAnnotations;
using CoreStructure.MultiDatabaseBackup;

namespace SynchDb.Models
{
    public class BackupHistoryEvent
    {
        [Key]
        public long BackupHistoryId { get; set; }
        public BackupTaskOccurences BackupTaskOccurrence{ get; set; }
        public BackupEvent EventType { get; set; }
        public InformationType Severity { get; set; }
        public string Details { get; set; }
        public DateTime EventDate { get; set; }
    }
}
