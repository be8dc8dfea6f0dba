/*
 * Asks to move backup task BackupId onto the schedule ScheduleTag.
 */
using System;

namespace AuthServices.BackupService.DTO
{
    public class ChangeBackupTaskScheduleDTO
    {
        public Int64 BackupId { get; set; }
        public String ScheduleTag { get; set; }
    }
}
