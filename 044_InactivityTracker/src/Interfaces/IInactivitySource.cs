/*
 * Contract for one inactivity signal; the director reads IsInactive and installs NotifyAction as
 * its callback.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
namespace InactivityTracker.Interfaces
{
    public interface IInactivitySource
    {
        bool IsInactive { get; }
        Action NotifyAction { get; set; }
        Task StartMonitoringInactivity(CancellationToken token);
        Task StopMonitoringInactivity();
    }
}
