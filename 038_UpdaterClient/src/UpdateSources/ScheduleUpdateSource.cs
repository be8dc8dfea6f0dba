/*
 * Flags inactivity when the next user schedule run is absent or more than 300 seconds away, and
 * reports it through NotifyAction. Starting enables a timer whose Elapsed handler checks the
 * schedule, re-aims the timer just past the next run and sets IsInactive. Stopping only disables
 * the timer, and a restart reuses the existing handler.
 */
namespace UpdaterClient.UpdateSources
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Timers;
    using InactivityTracker.Interfaces;
    using Timer = System.Timers.Timer;

    public class ScheduleUpdateSource : IInactivitySource
    {
        private const int SecondsToNextInactivityCheck = 300;
        private const int TimeInterval = 180000;
        private readonly Timer _scheduleTimer;
        private bool _eventConnected;
        private CancellationToken _token;
        private readonly UsersScheduleAggregator _usersScheduleAggregator;
        public bool IsInactive { get; private set; }
        public Action NotifyAction { get; set; }

        public ScheduleUpdateSource(UsersScheduleAggregator usersScheduleAggregator)
        {
            this._usersScheduleAggregator = usersScheduleAggregator;
            // The timer keeps its default interval until the first check, so the first check runs
            // soon after the first start.
            this._scheduleTimer = new Timer();
        }

        public async Task StartMonitoringInactivity(CancellationToken token)
        {
            this._token = token;
            this._scheduleTimer.Enabled = true;
            // The handler is attached only once; it reads the token from the latest start.
            if (!_eventConnected)
            {
                this._scheduleTimer.Elapsed += (sender, args) =>
                {
                    this.CheckInactivitySource(this._token);
                };
            }

            this._eventConnected = true;
            await Task.CompletedTask;
        }

        public async Task StopMonitoringInactivity()
        {
            this._scheduleTimer.Enabled = false;
            await Task.CompletedTask;
        }

        private void CheckInactivitySource(CancellationToken token)
        {
            // The flag is reset before the cancellation check, so a cancelled check leaves
            // IsInactive false.
            this.IsInactive = false;

            token.ThrowIfCancellationRequested();

            // This is null when the aggregator returns no next run time, and negative when that
            // time has already passed.
            var secondsToNextScheduleExecution = this._usersScheduleAggregator.GetNextScheduleRunTime()?.Subtract(DateTime.Now)
                .TotalSeconds;
            // A null result falls back to 180000 ms; otherwise the timer is aimed 3 s past the
            // run, e.g. 600 s away gives 603000 ms.
            var interval = (secondsToNextScheduleExecution * 1000) + 3000 ?? TimeInterval;
            // A past run or a zero result falls back to 180000 ms, and the cap keeps the interval
            // within int range.
            this._scheduleTimer.Interval = interval <= 0 ? TimeInterval : Math.Min(interval, int.MaxValue);

            // For example, a run 600 s away counts as inactive, while one 100 s away does not and
            // leaves IsInactive false.
            if (!secondsToNextScheduleExecution.HasValue || secondsToNextScheduleExecution > SecondsToNextInactivityCheck)
            {
                this.IsInactive = true;
                this.NotifyAction.Invoke();
            }
        }
    }
}
