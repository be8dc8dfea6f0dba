/*
 * Status of one remote task, with its outcome and its last and next backup times.
 */
using System;
using System.Text.Json.Serialization;

namespace Communication.BackupTasks.Models
{
  public class RemoteTasksStatuses
  {
    /// <summary>
    /// The JSON names are set explicitly, so these camel-case keys are used whatever serializer
    /// naming policy applies.
    /// </summary>
    [JsonPropertyName("taskUuid")] public Guid TaskUuid { get; set; }
    [JsonPropertyName("type")] public string? Type { get; set; }
    [JsonPropertyName("outcome")] public string? Outcome { get; set; }
    [JsonPropertyName("lastBackupTime")] public DateTime? LastBackupTime { get; set; }
    [JsonPropertyName("nextBackupTime")] public DateTime? NextBackupTime { get; set; }
  }
}
