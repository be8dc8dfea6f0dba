/*
 * Contract for combining sources: start and stop them, take their notifications, and raise or
 * clear InactivityDetect.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
namespace InactivityTracker.Interfaces
{
    public interface IInactivitySourcesDirector
    {
        Task StartMonitoringInactivity(CancellationToken token);
        Task StopMonitoringInactivity();
        void ReceiveNotification();
        void ClearInactivityDetectEvent();

        event EventHandler InactivityDetect;
    }
}
