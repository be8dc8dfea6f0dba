/*
 * Carries the status of one backup task: its newest backup occurrence, the next scheduled run, its
 * server-side backup id and its schedule definition, all set through the constructor.
 */
using System;
using CoreStructure;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;

namespace AuthServices.BackupService.DTO
{
	public class BackupStatusDTO
	{
		public IBackupOccurence backupOccurence { get; set; }
        /// <summary>
        /// Nullable, so a status can be built without a next run time.
        /// </summary>
        public DateTime? nextRuntime { get; set; }
        public long backupId { get; set; }
        public DbScheduleServiceGetModel schedule { get; set; }
        public BackupStatusDTO(IBackupOccurence backupOccurence, DateTime? nextRuntime, long backupId, DbScheduleServiceGetModel schedule)
        {
            this.backupOccurence = backupOccurence;
            this.nextRuntime = nextRuntime;
            this.backupId = backupId;
            this.schedule = schedule;
        }
    }
}
