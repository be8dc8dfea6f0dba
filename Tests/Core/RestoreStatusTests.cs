/*
 * Checks how RestoreDbStatus.UpdateEntry merges later statuses for one database: the step is
 * replaced, values an update leaves out keep their earlier ones, and differential download bytes
 * go to their own pair.
 */
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.RestoreServices;
using CoreStructure.RestoreServices.Enums;
using RestoreServices.Enums;
using Xunit;

namespace Tests.Core
{
    public class RestoreStatusTests
    {
        [Fact]
        public void StatusUpdates_KeepWhatTheyLeaveOut_AndDifferentialBytesGoToTheirOwnPair()
        {
            var status = new RestoreDbStatus("sales", StepEnum.FullBackupFileDownload, MessageType.Progress, 40, 400, 1000, DBBackupType.Full);

            status.UpdateEntry(new RestoreDbStatus("sales", StepEnum.DiffBackupFileDownload, MessageType.Progress, 10, 5, 50, DBBackupType.Differential));
            // This update carries no percentage or byte counts, so the 10 percent and both byte
            // pairs must survive it.
            status.UpdateEntry(new RestoreDbStatus("sales", StepEnum.DiffBackupFileRestore, MessageType.Progress));

            Assert.Equal(StepEnum.DiffBackupFileRestore, status.ActualStep);
            Assert.Equal(10, status.StepPercentage);
            Assert.Equal(400, status.DownloadedFullBytes);
            Assert.Equal(1000, status.TotalFullBytes);
            Assert.Equal(5, status.DownloadedDiffBytes);
            Assert.Equal(50, status.TotalDiffBytes);
        }
    }
}
