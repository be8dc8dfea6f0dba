/*
 * Soft-deletable entity row for a database filter, made of a filter type and a mask.
 */
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;

namespace SynchDb.Models
{
    public class DatabaseBackupFilter : SoftDeleteEntity
    {
        public long Id { get; set; }
        public BackupFilterType FilterType { get; set; }
        public string Mask { get; set; }
    }
}
