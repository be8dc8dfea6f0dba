/*
 * Combines several sources into one signal. Start and stop set a shared monitoring flag, then
 * await the sources one after another. Each source's callback runs ReceiveNotification, which
 * raises InactivityDetect only while the flag is set and every source reports inactive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using InactivityTracker.Interfaces;

namespace InactivityTracker.Implementations
{
    public class InactivitySourcesDirector : IInactivitySourcesDirector
    {
        bool _monitoringInactivity;
        private readonly List<IInactivitySource> _inactivitySources;

        public event EventHandler InactivityDetect;
        protected virtual void OnInactivityDetect()
        {
            InactivityDetect?.Invoke(this, EventArgs.Empty);
        }

        readonly object _lockObj = new object();

        public InactivitySourcesDirector(List<IInactivitySource> inactivitySources)
        {
            _inactivitySources = inactivitySources;
            // Replaces any callback a source already had, so its notifications reach only this
            // director.
            _inactivitySources.ForEach(x => x.NotifyAction = ReceiveNotification);
        }

        public async Task StartMonitoringInactivity(System.Threading.CancellationToken token)
        {
            _monitoringInactivity = true;

            token.ThrowIfCancellationRequested();

            foreach (var inactivitySource in _inactivitySources)
                await inactivitySource.StartMonitoringInactivity(token);
        }

        public async Task StopMonitoringInactivity()
        {
            _monitoringInactivity = false;

            foreach (var inactivitySource in _inactivitySources)
                await inactivitySource.StopMonitoringInactivity();
        }

        public void ClearInactivityDetectEvent()
        {
            InactivityDetect = null;
        }

        public void ReceiveNotification()
        {
            lock(_lockObj)
            {
                // Runs under the lock so concurrent notifications test and raise one at a time.
                // With an empty source list All is true, so any notification while monitoring
                // raises the event.
                if (_monitoringInactivity && _inactivitySources.All(x => x.IsInactive))
                {
                    OnInactivityDetect();
                }
            }
        }
    }
}
