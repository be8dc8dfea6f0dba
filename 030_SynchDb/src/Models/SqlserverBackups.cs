using SynchDb.Models.NewSchedules;
using System.ComponentModel.DataAnnotations;

#nullable disable

namespace SynchDb.Models
{
    /// <summary>
    /// Stores failed SQL Server backups
    /// </summary>
    public class SqlserverBackups
    {
        /// <summary>
        /// ID of failed backup
        /// </summary>
        public long Id { get; set; }
        /// <summary>
        /// Foreign key of schedule, which performs the backup
        /// </summary>
        public long ScheduleId { get; set; }
        /// <summary>
        /// Foreign key of backup server
        /// </summary>
        public string Server { get; set; }
        /// <summary>
        /// Valid: "Integrated" or "SQL Server"
        /// </summary>
        public string LoginAuthorization { get; set; }
        
        //Right now only used for SQL
        public string Login { get; set; }
        public string Password { get; set; }

        /// <summary>
        /// Path where the files of the backups are saved to
        /// </summary>
        public string IbardPath { get; set; }
        /// <summary>
        /// Maximum amount of incremental backups before an fresh full backup is started, greater than 0
        /// </summary>
        public long MaxIncrementalBackups { get; set; }
        /// <summary>
        /// Maximum amount of backups total, greater than 0
        /// </summary>
        public long MaxBackupsOnServer { get; set; }
        /// <summary>
        /// Whether backups will be compressed 0|1
        /// </summary>
        public long? Compression { get; set; }
        /// <summary>
        /// Whether backups will be encrypted, valid input: 0|1
        /// </summary>
        public long Encrypt { get; set; }
        /// <summary>
        /// If backups will automatically be created for new databases, valid input: "0"|"1"
        /// </summary>
        public string AutoAddDbs { get; set; }
        /// <summary>
        /// Foreign key of schedule, which performs incraemental backups
        /// </summary>
        public long UpdateScheduleId { get; set; }
        /// <summary>
        /// Foreign key of filterset, which is used in combination with UpdateSchedule
        /// </summary>
        public long UpdateFilterId { get; set; }

        /// <summary>
        /// Nullable, so a backup can exist without linked credentials; Credentials is then null.
        /// </summary>
        public int? CredentialsId { get; set; }

        public virtual Credentials Credentials { get; set; }

        /// <summary>
        /// Navigation for ScheduleId; its inverse on NewSchedule is SqlserverBackupsSchedule.
        /// </summary>
        public virtual NewSchedule Schedule { get; set; }
        /// <summary>
        /// Navigation for UpdateScheduleId; its inverse is SqlserverBackupsUpdateSchedule. Both
        /// navigations point at NewSchedule, so each has to stay paired with its own collection
        /// there, or the two relationships cannot be told apart.
        /// </summary>
        public virtual NewSchedule UpdateSchedule { get; set; }
    }
}
