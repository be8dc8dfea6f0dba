/*
 * Starts the agent starter executable, passing on the arguments the launcher received.
 * GetPathToServiceStarter finds the folder, using the application version read from configuration
 * in the launcher's parent directory. RunService then starts the process without waiting for it.
 */
using System;
using System.Diagnostics;
using System.IO;
using NLog;

namespace Launcher
{
    public class AgentServiceStarter
    {
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        public void RunService(string args)
        {
            try
            {
                var pathToAgent = GetPathToServiceStarter();
                Process myProcess = new Process();
                myProcess.StartInfo.FileName = pathToAgent + "\\AgentStarter.exe";
                myProcess.StartInfo.Arguments = args;
                myProcess.StartInfo.WorkingDirectory = pathToAgent;
          
                _logger.Info("{message} {fileName} {arguments} {windowStyle} {workingDirectory}", "Starting agent process", myProcess.StartInfo.FileName, myProcess.StartInfo.Arguments, myProcess.StartInfo.WindowStyle, myProcess.StartInfo.WorkingDirectory);
                // Start returns as soon as the process is launched, and nothing keeps track of the
                // child afterwards.
                myProcess.Start();
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing configuration or executable, is logged and
                // swallowed, so the caller carries on normally.
                _logger.Error("{message} {exception}", "Error starting Agent process", ex);
            }
        }

        private string GetPathToServiceStarter()
        {
            // The trailing "..\\" plus GetFullPath moves up one level, so a launcher in
            // C:\App\Launcher\ yields C:\App\.
            var pathToClient = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..\\"));
            var version = Versions.VersionConfig.GetConfig(pathToClient).ApplicationVersion;
            // The version string is used as a folder name, giving C:\App\<version>\AgentStarter.
            return Path.Combine(pathToClient, version) + "\\AgentStarter";
        }
    }
}
