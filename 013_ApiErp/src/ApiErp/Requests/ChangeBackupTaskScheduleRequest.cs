/*
 * Request body that assigns a schedule tag to a backup task by id; ToDto copies both fields
 * unchanged into the service DTO.
 */
using AuthServices.BackupService.DTO;

namespace ApiErp.Requests
{
    public class ChangeBackupTaskScheduleRequest
    {
        public long BackupId { get; set; }
        public string ScheduleTag { get; set; }

        public ChangeBackupTaskScheduleDTO ToDto()
        {
            return new ChangeBackupTaskScheduleDTO
            {
                BackupId = this.BackupId,
                ScheduleTag = this.ScheduleTag
            };
        }
    }
}
