/*
 * Checks the values that BackupDetailsContent and BackupProgressContent derive from their
 * constructor arguments. The group type becomes "files", "databases" or an empty string. Status
 * and outcome are sent as characters and the detailed status as a byte. A start time is set for
 * Transferring but not for Analyzing.
 */
using CoreStructure.TransferTasksManagement;
using WebSocketCommunication.Messages.OutgoingMessages;
using Xunit;

namespace Tests.Api
{
    public class WebSocketMessagesTests
    {
        [Fact]
        public void BackupDetails_NameTheBackupKindSendStoredStatusCharactersAndStampTheStartOnlyWhileTransferring()
        {
            var transferring = new BackupDetailsContent(TransferGroupType.FileBackup, 7, TransferGroupStatus.InProgress,
                TransferGroupDetailedStatus.Transferring, TransferGroupOutcome.None);
            var analyzing = new BackupDetailsContent(TransferGroupType.Database, 7, TransferGroupStatus.InProgress,
                TransferGroupDetailedStatus.Analyzing, TransferGroupOutcome.None);

            Assert.Equal("files", transferring.BackupType);
            Assert.Equal("databases", analyzing.BackupType);
            Assert.Equal((char)TransferGroupStatus.InProgress, transferring.BackupStatus);
            Assert.Equal((byte)TransferGroupDetailedStatus.Transferring, transferring.DetailedBackupStatus);
            // TransferGroupOutcome.None is sent as the character 'N'.
            Assert.Equal('N', transferring.BackupOutcome);
            Assert.NotNull(transferring.BackupStartTime);
            Assert.Null(analyzing.BackupStartTime);
            // A two-way synchronization has no backup kind name, so its type is an empty string.
            Assert.Equal("", new BackupProgressContent(TransferGroupType.TwoWaySynchronization, 1, 10, 5).BackupType);
        }
    }
}
