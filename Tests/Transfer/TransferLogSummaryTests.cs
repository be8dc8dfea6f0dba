using BackupManagement.History;
using RSyncLib.DataPackages.InitTaskPackages.SynchronizationSatisfactionNeed;
using Xunit;

namespace Tests.Transfer
{
    public class TransferLogSummaryTests
    {
        [Fact]
        public void Outcome_IsErrorForAnyFailure_WarningForWarningsAlone_ElseSuccess()
        {
            Assert.Equal(SSNOutcome.Error, new TransferLogSummary(10, 9, 1, 0, 0, 0, null).Outcome);
            Assert.Equal(SSNOutcome.Error, new TransferLogSummary(10, 10, 0, 1, 0, 0, null).Outcome);
            Assert.Equal(SSNOutcome.Error, new TransferLogSummary(10, 10, 0, 0, 0, 1, null).Outcome);
            Assert.Equal(SSNOutcome.Warning, new TransferLogSummary(10, 10, 0, 0, 2, 0, null).Outcome);
            Assert.Equal(SSNOutcome.Success, new TransferLogSummary(10, 10, 0, 0, 0, 0, null).Outcome);
        }
    }
}
