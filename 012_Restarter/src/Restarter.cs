/*
 * Carries out the actions Program picks: it restarts or stops a fixed Windows service through
 * ServiceManager, and it closes or relaunches the desktop client process. A service restart runs
 * under a Polly retry policy, and each failure is logged both to NLog and to the Windows
 * Application event log. Relaunching the client first kills running instances through CloseGui,
 * then starts Launcher.exe from a folder resolved relative to the application's base directory.
 */
using System;
using System.Diagnostics;
using System.IO;
using NLog;
using Polly;
using Restarter.Models;
using Versions;

namespace Restarter
{
    internal class Restarter
    {
        private VersionConfig _config;
        private string _installationFolder;
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();
        private ServiceManager _serviceManager;

        public Restarter()
        {
            this._serviceManager = new ServiceManager(_logger);
        }

        public void RestartService()
        {
            string serviceToRestartName = "IBARDService";
            _logger.Info("{message} {serviceName}", "Trying to restart service", serviceToRestartName);
            // WaitAndRetry(3, ...) allows one first try plus three retries 10 seconds apart, so up
            // to four stop/start rounds. The callback runs before each wait, and the exception
            // from the fourth failure propagates to Main.
            Policy.Handle<Exception>()
                .WaitAndRetry(
                    3,
                    retryAttempt => TimeSpan.FromSeconds(10),
                    (exception, timeSpan, retryCount, context) =>
                    {
                        _logger.Error("{message} {serviceName} {retryCount} {retryAmount} {exception}", "Error restarting service", serviceToRestartName, retryCount, 3, exception);
                        TryLogExceptionToEventLog(exception);
                    })
                .Execute(()=> 
                {
                    // Stop must come first, since StartService only issues a start from a stopped
                    // or stopping state. StopService also kills the old service process if it is
                    // still found.
                    _serviceManager.StopService(serviceToRestartName);
                    _serviceManager.StartService(serviceToRestartName);
                });
        }

        /// <summary>
        /// Any failure to write the event entry is logged and swallowed, so it cannot break the
        /// retry callback.
        /// </summary>
        private void TryLogExceptionToEventLog(Exception exception)
        {
            try
            {
                using (EventLog eventLog = new EventLog("Application"))
                {
                    eventLog.Source = "Application";
                    eventLog.WriteEntry(
                        $"Exception occurred while trying to restart service: {exception.GetType()} {exception.Message}\nStack trace: {exception.StackTrace}",
                        EventLogEntryType.Error,
                        1026
                    );
                }
            }
            catch (Exception e)
            {
                _logger.Error("{message} {exception}", "Error saving exception to EventLog", e);
            }
        }

        public void CloseService()
        {
            _serviceManager.StopService("IBARDService");
        }

        public void CloseGui()
        {
            // This fixed 5-second pause runs on every call, including the one made by RestartGui.
            System.Threading.Thread.Sleep(5000);

            Process[] localByName = Process.GetProcessesByName("Dalnerix IBARD");
            foreach (Process process in localByName)
            {
                if (process.ProcessName.Equals("Dalnerix IBARD"))
                {
                    _logger.Info("{message} {serviceName}", "Killing process", "Dalnerix IBARD");
                    process.Kill();
                }
            }
        }

        public void RestartGui()
        {
            string relativePathFromInstallationFolder = "Launcher";
            // The base directory goes up two levels and then into Launcher. For example, base
            // A\B\C\ resolves to A\Launcher, and exePath becomes A\Launcher\Launcher.exe.
            string path = Path.Combine(Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\..\")), relativePathFromInstallationFolder);
            var exePath = path + @"\Launcher.exe";

            // Running instances are killed before the launch.
            CloseGui();

            // Disposing the Process object only releases its handle; the launched program keeps
            // running.
            using (Process proc = new Process())
            {
                proc.StartInfo.FileName = exePath;
                proc.StartInfo.CreateNoWindow = true;
                proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                proc.StartInfo.WorkingDirectory = path;


                _logger.Info("{message} {fileName} {createNoWindow} {windowStyle} {workingDirectory}", "Starting client process", proc.StartInfo.FileName, proc.StartInfo.CreateNoWindow, proc.StartInfo.WindowStyle, proc.StartInfo.WorkingDirectory);

                proc.Start();
            }
        }

    }
}
