/*
 * Bundles all schedules read from the database with all backup tasks, as returned together by
 * GetBackupTasksAndSchedules. The constructor stores both list references as given, without
 * matching tasks to schedules.
 */
using System.Collections.Generic;
using CoreStructure;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;

namespace AuthServices.BackupService.DTO
{
    public class BackupTasksAndSchedulesDTO
    {
        public BackupTasksAndSchedulesDTO(List<DbScheduleServiceGetModel> dbSchedules, IList<IDatabaseBackupTask> databaseBackupTasks)
        {
            this.dbSchedules = dbSchedules;
            this.databaseBackupTasks = databaseBackupTasks;
        }

        public List<DbScheduleServiceGetModel> dbSchedules { get; set; }
        public IList<IDatabaseBackupTask> databaseBackupTasks { get; set; }
    }
}
