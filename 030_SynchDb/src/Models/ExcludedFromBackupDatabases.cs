/*
 * Entity row naming a database that a multi-database backup task leaves out.
 */
namespace SynchDb.Models
{
    public class ExcludedFromBackupDatabases : SoftDeleteEntity
    {
        public long Id { get; set; }
        public string DatabaseName { get; set; }
        public virtual MultiDbTask MultiDbTask { get; set; }
    }
}
