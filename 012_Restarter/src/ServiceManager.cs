/*
 * Stops and starts a Windows service by name through ServiceController, logging each step.
 * Stopping looks up the service's process id and path through ProcessInfoProvider before asking
 * the service to stop. That way the process can still be killed afterwards, when the service may
 * no longer report it. Starting waits out a pending start, issues Start only from Stopped or
 * StopPending, and polls until Running, throwing if the service falls back to Stopped.
 */
using System;
using System.Diagnostics;
using System.ServiceProcess;
using System.Threading;
using NLog;
using Restarter.Models;
using ILogger = NLog.ILogger;

namespace Restarter
{
    public class ServiceManager
    {
        private readonly ILogger _logger;

        public ServiceManager(ILogger logger)
        {
            _logger = logger;
        }


        public void StopService(string serviceName)
        {
            _logger.Info("{message} {serviceName}", "Stopping service", serviceName);
            // The lookup runs before the stop so the process id is still known afterwards.
            ProcessInfo processInfo = ProcessInfoProvider.GetProcessInfo(serviceName);

            using (ServiceController sc = new ServiceController(serviceName))
            {
                // WaitForStatus refreshes the cached Status, so the check below sees Stopped after
                // this wait.
                if (sc.Status == ServiceControllerStatus.StopPending)
                {
                    sc.WaitForStatus(ServiceControllerStatus.Stopped);
                }
                // Services that are already Stopped, or in states such as Paused, are left alone,
                // and no kill is attempted.
                if (sc.Status == ServiceControllerStatus.Running || sc.Status == ServiceControllerStatus.StartPending)
                {
                    TryToStopService(sc);
                    TryToKillProcess(processInfo);
                }
            }

            _logger.Info("{message} {serviceName} {processId} {processPath}", "Stopped service", serviceName, processInfo.ProcessId, processInfo.ExecutablePath);
        }

        private void TryToStopService(ServiceController sc)
        {
            sc.Stop();
            // With no timeout, this blocks until the service reports Stopped.
            sc.WaitForStatus(ServiceControllerStatus.Stopped);
            // A fixed 5-second pause follows every stop before the kill attempt.
            Thread.Sleep(5000);

            _logger.Info("{message}", "Service status should be stopped");
        }

        private void TryToKillProcess(ProcessInfo processInfo)
        {
            // Without an id there is no process to kill.
            if (!processInfo.ProcessId.HasValue)
            {
                return;
            }

            // Failures are logged and not rethrown. For example, GetProcessById throws
            // ArgumentException when the process has already exited after the stop.
            try
            {
                _logger.Info("{message} {processId} {path}", "Trying to kill process", processInfo.ProcessId, processInfo.ExecutablePath);
                var process = Process.GetProcessById(processInfo.ProcessId.Value);
                process.Kill();
                process.WaitForExit();
            }
            catch (Exception e)
            {
                _logger.Error("{message} {processId} {path} {exception}", "Exception while trying to kill process", processInfo.ProcessId, processInfo.ExecutablePath, e);
            }
        }

        public void StartService(string serviceName)
        {
            _logger.Info("{message} {serviceName}", "Starting service", serviceName);
            
            using (ServiceController sc = new ServiceController(serviceName))
            {
                // A start that crashes ends in Stopped, which the start below takes up again.
                while (sc.Status == ServiceControllerStatus.StartPending)
                {
                    // Status is cached, so Refresh is needed after each 250 ms sleep to see a
                    // change.
                    Thread.Sleep(250);
                    sc.Refresh();
                }
                if (sc.Status == ServiceControllerStatus.Stopped || sc.Status == ServiceControllerStatus.StopPending)
                {
                    sc.Start();
                    // Polls every 250 ms with no timeout, so a service stuck in StartPending keeps
                    // this loop waiting.
                    while (true)
                    {
                        sc.Refresh();
                        if (sc.Status == ServiceControllerStatus.Running)
                        {
                            break;
                        }
                        if (sc.Status == ServiceControllerStatus.Stopped)
                        {
                            // When called from RestartService, this exception reaches the retry
                            // policy, which repeats the whole stop/start.
                            throw new InvalidOperationException("Service " + sc.ServiceName + " stopped while starting");
                        }
                        Thread.Sleep(250);
                    }
                }

                // A fresh lookup gives the new process's id and path, which are used only in the
                // log entry.
                var processInfo = ProcessInfoProvider.GetProcessInfo(serviceName);

                _logger.Info("{message} {serviceName} {processId} {processPath}", "Started service", serviceName, processInfo.ProcessId, processInfo.ExecutablePath);
            }
        }
    }
}
