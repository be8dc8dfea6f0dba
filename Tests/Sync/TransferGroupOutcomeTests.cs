/*
 * Tests how TransferGroupOutcomeProvider condenses per-file events into one group outcome and
 * per-outcome task counts, and pins the character codes of the transfer group enums.
 */
using CoreStructure.TransferTasksManagement;
using GarraNia.Paths.LocalPaths;
using RSyncLib.DataPackages.InitTaskPackages.SynchronizationSatisfactionNeed;
using TransferGroupsComponents;
using Xunit;

namespace Tests.Sync
{
    public class TransferGroupOutcomeTests
    {
        /// <summary>
        /// Records one event for a path; the message text is the same on every call.
        /// </summary>
        private static void Save(TransferGroupOutcomeProvider provider, string path, LogEventType type) =>
            provider.SaveInformation(new MountedLocalPath(path), type, "event");

        /// <summary>
        /// Traced: a has only a Message, giving Success, and b's later Warning outranks its
        /// Message, raising the outcome to Warning. Then c ends in Error, raising it to Error. Five
        /// events were saved but three files give three tasks, one in each outcome class.
        /// </summary>
        [Fact]
        public void GroupOutcome_IsItsWorstFile_AndEachFileCountsOnce()
        {
            var provider = new TransferGroupOutcomeProvider();
            Save(provider, "/data/a.txt", LogEventType.Message);
            Assert.Equal(SSNOutcome.Success, provider.GetOutcome());

            Save(provider, "/data/b.txt", LogEventType.Message);
            Save(provider, "/data/b.txt", LogEventType.Warning);
            Assert.Equal(SSNOutcome.Warning, provider.GetOutcome());

            Save(provider, "/data/c.txt", LogEventType.Warning);
            Save(provider, "/data/c.txt", LogEventType.Error);
            Assert.Equal(SSNOutcome.Error, provider.GetOutcome());

            Assert.Equal(3, provider.TotalTasks);
            Assert.Equal(1, provider.SuccessfullyEndedTasks);
            Assert.Equal(1, provider.SucceededWithWarningsTasks);
            Assert.Equal(1, provider.FailedTasks);
        }

        [Fact]
        public void StoredCodes_AreTheCharactersTheLocalDatabaseReadsBack()
        {
            // Each enum value casts to a fixed character, so these assertions fail if an
            // underlying value changes.
            Assert.Equal('F', (char)TransferGroupType.FileBackup);
            Assert.Equal('N', (char)TransferGroupOutcome.None);
            Assert.Equal('E', (char)TransferGroupOutcome.Error);
            Assert.Equal('P', (char)TransferGroupStatus.Passed);
        }
    }
}
