/*
 * Brings a Windows service to the running state by launching a helper executable that starts or
 * continues it, then polling until the service leaves start-pending. The helper launch blocks
 * until it exits, and the polling loop gets the same controller that chose the action.
 */
using NLog;
using System;
using System.Diagnostics;
using System.IO;
using System.ServiceProcess;
using System.Threading;

namespace ServiceManager
{
    public static class ServiceManager
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        public static void StartService(string serviceName)
        {
            Logger.Info("{message} {serviceName}", "Starting service", serviceName);
            // The controller caches Status until Refresh, so the checks below share one snapshot
            // until a wait refreshes it.
            var sc = new ServiceController { ServiceName = serviceName };
            if (sc.Status == ServiceControllerStatus.StartPending)
                Thread.Sleep(5000);

            if (sc.Status == ServiceControllerStatus.Stopped || sc.Status == ServiceControllerStatus.StopPending)
            {
                RunService("-start");
                WaitIfServiceIsStarting(sc, 1000);
            }
            // After the start branch the status has been refreshed, so a service that came up
            // paused is continued here too.
            if (sc.Status == ServiceControllerStatus.Paused || sc.Status == ServiceControllerStatus.PausePending)
            {
                RunService("-continue");
                WaitIfServiceIsStarting(sc, 1000);
            }
        }

        /// <summary>
        /// Polls with no upper bound until the service leaves StartPending; the caller's thread
        /// timeout is what limits it.
        /// </summary>
        public static void WaitIfServiceIsStarting(ServiceController sc, int millisecondsTimeout)
        {
            sc.Refresh();
            while (sc.Status == ServiceControllerStatus.StartPending)
            {
                Thread.Sleep(millisecondsTimeout);
                sc.Refresh();
            }
        }

        private static void RunService(string parameter)
        {
            var appPath = Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory);
            var runServicePath = Path.Combine(appPath, "RunService.exe");
            using (var runServiceProcess = new Process())
            {
                runServiceProcess.StartInfo.FileName = runServicePath;
                runServiceProcess.StartInfo.Arguments = parameter;
                runServiceProcess.StartInfo.CreateNoWindow = true;
                runServiceProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                // The runas verb asks Windows to run the helper elevated.
                runServiceProcess.StartInfo.Verb = "runas";
                
                Logger.Info("{message} {fileName} {arguments} {createNoWindow} {WindowStyle} {verb}",
                    "Starting process", runServiceProcess.StartInfo.FileName, runServiceProcess.StartInfo.Arguments,
                    runServiceProcess.StartInfo.CreateNoWindow, runServiceProcess.StartInfo.WindowStyle,
                    runServiceProcess.StartInfo.Verb);
                try
                {
                    runServiceProcess.Start();
                    runServiceProcess.WaitForExit();
                }
                catch (System.ComponentModel.Win32Exception ex)
                {
                    // The error is logged and swallowed, so the caller goes on to poll; the
                    // helper's exit code is never checked.
                    Logger.Error("{message} {fileName} {exception}","Error while starting process", runServiceProcess.StartInfo.FileName, ex);
                }
            }
        }
    }
}
