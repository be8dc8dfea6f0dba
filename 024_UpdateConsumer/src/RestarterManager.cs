/*
 * Starts a separate restarter executable, either with no arguments to restart the service or with
 * "-close" to shut it down, through a ProcessManager built from the given logger.
 */
using ProcessStarter;
using System;

namespace UpdateConsumer
{
    public class RestarterManager
    {
        private const string RestarterFolderName = "Restarter";
        private const string RestarterExeName = "Restarter.exe";

        private readonly string _restarterPath;
        private readonly ProcessManager _processManager;

        public RestarterManager(NLog.ILogger logger)
        {
            // Appending "..\\" and then calling GetFullPath resolves the parent of the base
            // directory, so the final path is <parent>\Restarter\Restarter.exe.
            var newFileDir = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..\\");
            var fileName = System.IO.Path.GetFullPath(newFileDir);
            _restarterPath = System.IO.Path.Combine(fileName, RestarterFolderName, RestarterExeName);
            _processManager = new ProcessManager(logger);
        }

        public void RestartService()
        {
            _processManager.StartProcess(_restarterPath, "");
        }

        public void CloseService()
        {
            _processManager.StartProcess(_restarterPath, "-close");
        }
    }
}
