/*
 * Loops until the token is cancelled. On each pass, if the connection servant reports rsync as
 * connected, it transfers locally stored activities, then waits the configured interval. Serve
 * just runs this loop.
 */
using System.Threading;
using System.Threading.Tasks;
using BackupManagement;

namespace Activities
{
    public class LocalActivityPeriodicChecker<T> : ILocalActivityPeriodicChecker<T> where T : IActivity
    {
        private readonly ActivityBackendTransfer<T> _backendTransferer;
        private readonly IInternetConnectionChronServant _rsyncConnectionInformation;
        private readonly LocalActivityPeriodicCheckerOptions<T> _options;


        public LocalActivityPeriodicChecker(ActivityBackendTransfer<T> backendTransferer,
            IInternetConnectionChronServant internet,
            LocalActivityPeriodicCheckerOptions<T> options)
        {
            _backendTransferer = backendTransferer;
            _rsyncConnectionInformation = internet;
            _options = options;
        }

        public async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            while (!stoppingToken.IsCancellationRequested)
            {
                if (_rsyncConnectionInformation.IsRsyncConnected)
                {
                    // An exception from the transfer is not caught here and ends the loop.
                    await _backendTransferer.TryTransferLocalActivitiesToBackend(stoppingToken);
                }

                // Task.Delay throws OperationCanceledException if the token fires during the wait,
                // so cancellation usually ends the loop by exception rather than through the while
                // check.
                await Task.Delay(_options.IntervalMs, stoppingToken);
            }
        }
        public Task Serve(CancellationToken cancellationToken)
        {
            return ExecuteAsync(cancellationToken);
        }
    }
}
