/*
 * Wraps the task status list under the JSON key "statuses".
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Communication.BackupTasks.Models
{
  public class RemoteTasksStatusesResponse
  {
    /// <summary>
    /// Initialized empty, so it is non-null when the key is absent.
    /// </summary>
    [JsonPropertyName("statuses")] public List<RemoteTasksStatuses> Statuses { get; set; } = new();
  }
}
