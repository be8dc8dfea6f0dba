using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.RestoreServices;
using CoreStructure.RestoreServices.RestoreState;
using NLog;
using RestoreServices;
using Xunit;

namespace Tests.Managers
{
    /// <summary>
    /// Database restores run in the background under a returned id that can be cancelled once.
    /// </summary>
    public class RestoreDbServiceRunnerTests
    {
        private readonly StateHandlerDouble _states = new StateHandlerDouble();
        private readonly MemoryStatusHandler _status = new MemoryStatusHandler(LogManager.CreateNullLogger());
        private readonly RestoreUntilCancelled _sqlServer = new RestoreUntilCancelled();
        private readonly RestoreDbServiceRunner _runner;

        public RestoreDbServiceRunnerTests()
        {
            // Both restore slots get the same double type. The test expects DbmsType.SqlServer to
            // reach the fourth argument, the one it keeps to watch.
            _runner = new RestoreDbServiceRunner(_states, _status, new RestoreUntilCancelled(), _sqlServer);
        }

        private static List<DatabaseRestoreDefinition> Sales() =>
            new List<DatabaseRestoreDefinition> { new DatabaseRestoreDefinition { DbName = "sales" } };

        [Fact]
        public async Task ARestoreStartsInTheBackground_ShowsItsStatus_IsCancelledOnce_AndIsForgottenWhenItEnds()
        {
            var id = await _runner.RunRestoreTask(Sales(), 7, DbmsType.SqlServer);

            // RunRestoreTask returns before the restore runs, so the test waits up to 10 s for it
            // to start.
            Assert.True(_sqlServer.Started.Wait(TimeSpan.FromSeconds(10)));
            Assert.Equal<Guid?>(id, _sqlServer.RestoreGuid);
            Assert.Equal<long?>(7, _states.StartedRestorePoint);
            Assert.Equal(new[] { "sales" }, (await _status.GetRestoreProcess(id)).RestoreDbs.Select(d => d.Name));

            // The first cancel reaches the restore's token. A second cancel of the same id returns
            // false.
            Assert.True(_runner.CancelRestoreTask(id));
            Assert.True(_sqlServer.Token.IsCancellationRequested);
            Assert.False(_runner.CancelRestoreTask(id));

            // Polls up to 100 × 50 ms = 5 s for the ended restore to drop its databases from the
            // status.
            for (var i = 0; i < 100 && (await _status.GetRestoreProcess(id)).RestoreDbs.Any(); i++)
                await Task.Delay(50);
            Assert.Empty((await _status.GetRestoreProcess(id)).RestoreDbs);
        }

        [Fact]
        public async Task ARestorePointWithAPendingProcess_StartsNoSecondRestore_ButKeepsTheIdCancellable()
        {
            // Makes the state handler report a process already pending for any restore point.
            _states.Pending = true;

            var id = await _runner.RunRestoreTask(Sales(), 7, DbmsType.SqlServer);

            // 200 ms without a start shows no restore was begun. The status still lists the
            // database and the id still cancels.
            Assert.False(_sqlServer.Started.Wait(TimeSpan.FromMilliseconds(200)));
            Assert.Null(_states.StartedRestorePoint);
            Assert.Single((await _status.GetRestoreProcess(id)).RestoreDbs);
            Assert.True(_runner.CancelRestoreTask(id));
        }

        /// <summary>Test double of a database restore: it runs until its token is cancelled.</summary>
        private class RestoreUntilCancelled : ISqlServerRestoreService, IPostgresRestoreService
        {
            public readonly ManualResetEventSlim Started = new ManualResetEventSlim();
            public Guid? RestoreGuid;
            public CancellationToken Token;

            public async Task<SingleDbOutput> InitRestore(List<DatabaseRestoreDefinition> restoreRequest, Guid restoreGuid, CancellationToken cancellationToken)
            {
                RestoreGuid = restoreGuid;
                Token = cancellationToken;
                Started.Set();
                // ContinueWith swallows the cancellation, so the method returns a result counting
                // one cancelled database instead of faulting.
                await Task.Delay(Timeout.Infinite, cancellationToken).ContinueWith(_ => { });
                return new SingleDbOutput { Cancelled = 1 };
            }
        }
    }
}
