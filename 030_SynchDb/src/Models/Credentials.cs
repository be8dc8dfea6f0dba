/*
 * Entity row for a stored credential byte array, referenced by backup tasks, root nodes and SQL
 * Server backups. The constructor starts each navigation collection empty, so callers can add to
 * it without null checks.
 */
using System.Collections.Generic;

namespace SynchDb.Models
{
    public class Credentials
    {
        public Credentials()
        {
            BackupTasks = new HashSet<BackupTasks>();
            RootNodes = new HashSet<RootNode>();
            SqlserverBackups = new HashSet<SqlserverBackups>();
        }

        public int Id { get; set; }
        public byte[] Credentials1 { get; set; }

        public virtual ICollection<BackupTasks> BackupTasks { get; set; }
        public virtual ICollection<RootNode> RootNodes { get; set; }
        public virtual ICollection<SqlserverBackups> SqlserverBackups { get; set; }
    }
}
