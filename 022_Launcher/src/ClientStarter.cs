/*
 * Launches the client executable from the versioned application folder with the supplied arguments
 * and a normal window. GetPathToApplication finds that folder, using the application version read
 * from configuration in the launcher's parent directory. RunClient then starts the process without
 * waiting for it to exit.
 */
using System;
using System.Diagnostics;
using System.IO;
using NLog;

namespace Launcher
{
    public class ClientStarter
    {
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        public void RunClient(string args)
        {
            try
            {
                var pathToClient = GetPathToApplication();
                Process myProcess = new Process();
                myProcess.StartInfo.FileName = pathToClient + "\\Dalnerix IBARD.exe";
                myProcess.StartInfo.Arguments = args;
                // This is set explicitly for the client, while the agent starter leaves the window
                // style at its default.
                myProcess.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                myProcess.StartInfo.WorkingDirectory = pathToClient;

                _logger.Info("{message} {fileName} {arguments} {windowStyle} {workingDirectory}", "Starting client process", myProcess.StartInfo.FileName, myProcess.StartInfo.Arguments, myProcess.StartInfo.WindowStyle, myProcess.StartInfo.WorkingDirectory);
                myProcess.Start();
            }
            catch (Exception ex)
            {
                // Exceptions from path resolution or process start are only logged, so Main still
                // exits without an error.
                _logger.Error("{message} {exception}", "Error starting Client process", ex);
            }
        }
        
        private static string GetPathToApplication()
        {
            var pathToClient = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..\\"));
            var version = Versions.VersionConfig.GetConfig(pathToClient).ApplicationVersion;
            // For a launcher in C:\App\Launcher\, this gives C:\App\<version>\Client, with the
            // executable directly inside it.
            return Path.Combine(pathToClient, version) + "\\Client";
        }
    }
}
