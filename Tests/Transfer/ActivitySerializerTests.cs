/*
 * Checks that the backup process information serializer writes camelCase JSON with the enum as a
 * lowercase string and no processId, and that reading that JSON back keeps the activity id.
 */
using ActivitiesImpl;
using MSSqlServerBackup.Workflow.State;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests.Transfer
{
    public class ActivitySerializerTests
    {
        [Fact]
        public void BackupProcessInformation_IsSentInCamelCaseWithoutItsProcessId()
        {
            var serializer = new DatabaseBackupProcessInformationActivitySerializer();
            var information = new DatabaseBackupProcessInformation(InformationType.Warning, BackupEvent.Unknown) { ProcessId = "local-process", BackupTaskRemoteId = 7 };

            var json = JObject.Parse(serializer.Serialize(information));

            Assert.Null(json["processId"]);
            Assert.Equal("warning", (string)json["informationType"]);
            Assert.Equal(7L, (long)json["backupTaskRemoteId"]);
            var read = serializer.Deserialize(json.ToString());
            // Both fields are compared in one tuple: the same ActivityId, and a ProcessId of null
            // because it was never written.
            Assert.Equal((information.ActivityId, (string)null), (read.ActivityId, read.ProcessId));
        }
    }
}
