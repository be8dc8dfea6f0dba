/*
 * Entity row for a single-database backup task. It holds connection details, paths,
 * incremental-backup counters and checkpoint strings, and links to credentials, a schedule and a
 * parent multi-database task. The stored server text may include a port. When it looks like an
 * IPv4 address with a port, Server returns only the address part, while GetFullServerValue returns
 * the raw text.
 */
using System.Text.RegularExpressions;
using System;
using SynchDb.Models.NewSchedules;

namespace SynchDb.Models
{
    public class BackupTasks : SoftDeleteEntity
    {
        /// <summary>
        /// Matches only four dot-separated groups of one to three digits, then a colon and a port
        /// of one to five digits. Digit ranges are not checked, and host names or IPv6 forms never
        /// match.
        /// </summary>
        private static readonly Regex IpWithPortRegex = new Regex(@"^\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}:\d{1,5}$", RegexOptions.Compiled);
        
        public BackupTasks()
        {
        }

        public long Id { get; set; }
        public long ScheduleId { get; set; }
        
        private string _server;
        public string Server
        {
            get
            {
                // For text of four digit groups followed by ":1433", this returns the part before
                // the colon. Any other value, including a host name with a port, is returned
                // unchanged.
                if (IsServerIpWithPort())
                {
                    return _server.Split(':')[0];
                }
                return _server;
            }
            set => _server = value;
        }
        
        public string LoginAuthorization { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }
        public string DatabaseName { get; set; }
        public string IbardPath { get; set; }
        public string TempPath { get; set; }
        public bool ForceFullBackup { get; set; }
        public string LastBackupTime { get; set; }
        public long IncrementalBackups { get; set; }
        public long MaxIncrementalBackups { get; set; }
        public long BackupInfoIdOnServer { get; set; }
        public long? LastFullBackupFileId { get; set; }
        public long? Compression { get; set; }
        public string LastBackupStartTime { get; set; }
        public long Encrypt { get; set; }
        public string UseServerSchedule { get; set; }
        public int? CredentialsId { get; set; }
        public string LastCheckpointLsn { get; set; }
        public string LastLsnForTransactionLogBackup { get; set; }
        public string CheckpointLsnForDifferentialBackup { get; set; }
        public long? MultiDbTaskId { get; set; }
        public bool IsSystemDatabase { get; set; }

        public virtual Credentials Credentials { get; set; }
        public virtual NewSchedule Schedule { get; set; }
        public virtual MultiDbTask MultiDbTask { get; set; }

        public bool IsServerIpWithPort()
        {
            return !string.IsNullOrEmpty(_server) && IpWithPortRegex.IsMatch(_server);
        }

        /// <summary>
        /// Use this when the port is needed, because the Server getter strips it.
        /// </summary>
        public string GetFullServerValue()
        {
            return _server;
        }
    }
}
