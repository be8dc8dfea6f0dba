/*
 * Starts a fixed service on a worker thread, bounded by a time limit in seconds.
 */
using NLog;
using System;
using System.Threading;

namespace ServiceManager
{
    public class ServiceRunner
    {
        private int TimeLimit { get; set; }
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        public ServiceRunner(int tieTimeLimit)
        {
            TimeLimit = tieTimeLimit;
        }

        public void RunService()
        {
            var thread = new Thread(() => ServiceManager.StartService("IBARDService"));
            thread.Start();
            // For a limit of 30, Join waits up to 30 seconds; past that the worker is aborted and
            // an exception is thrown.
            if (!thread.Join(TimeSpan.FromSeconds(TimeLimit)))
            {
                thread.Abort();
                _logger.Warn("{message} {serviceName}","Aborted starting service. Timeout elapsed", "IBARDService");
                throw new Exception("Timeout!");
            }
        }
    }
}
