/*
 * Contract for the backup-task service: listing tasks with schedules, status by server and
 * database or by server-side backup id, creating single- or multi-database tasks, and changing a
 * task's schedule.
 */
using System.Threading.Tasks;
using AuthServices.BackupService.DTO;
using AuthServices.BackupService.Response;

namespace AuthServices.BackupService
{
	public interface IDatabaseBackupTasksServiceApiErp
	{
        BackupTasksAndSchedulesDTO GetBackupTasksAndSchedules();
        Task<BackupStatusDTO> GetDatabaseTaskStatus(string server, string database);
        Task<BackupStatusDTO> GetDatabaseTaskStatus(long id);
        Task<long?> AddMultiDbTaskWithSingleDatabase(DatabaseTaskDTO databaseTask);
        Task<MultiDbTaskResponse> AddMultiDbTask(MultiDbTaskDTO multiDbTaskDto);
        Task ChangeBackupTaskSchedule(ChangeBackupTaskScheduleDTO task);
    }
}
