/*
 * Holds the schedule settings returned for a file schedule migration.
 */
using ApiControllers;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;

namespace Communication.BackupTasks.Models
{
  public class FileScheduleMigrationResponse
  {
    public ScheduleAPIModel ScheduleSettings { get; set; }
  }
}
