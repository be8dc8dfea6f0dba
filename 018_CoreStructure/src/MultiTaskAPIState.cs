/*
 * A copy of a multi-task state shaped for JSON, with the byte counts renamed to totalBytes and
 * sentBytes.
 */
using Newtonsoft.Json;
using System.Collections.Immutable;

namespace CoreStructure
{
    public class MultiTaskAPIState
    {
        public readonly string Status;

        [JsonProperty("totalBytes")]
        public readonly long TotalMultiTaskBytes;

        [JsonProperty("sentBytes")]
        public readonly long SentMultiTaskBytes;

        public readonly ImmutableList<ExtendedBackupUpdatableProcessedInfo> Databases;

        public MultiTaskAPIState(MultiTaskState taskState)
        {
            // Status is copied once, so later changes to the source state's Status do not show
            // here.
            Status = taskState.Status;
            SentMultiTaskBytes = taskState.SentMultiTaskBytes;
            TotalMultiTaskBytes = taskState.TotalMultiTaskBytes;
            // Keeps only the state of each database and drops their ids.
            Databases = taskState.Databases.Values.ToImmutableList();
        }
    }
}
