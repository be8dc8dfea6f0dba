/*
 * Logs its arguments, then starts or resumes the Windows service named below according to the
 * first argument, waiting until it reports Running; with no arguments or an unrecognised first
 * argument it exits after logging.
 */
using System.ServiceProcess;
using NLog;


namespace RunService
{
    class Program
    {
        private readonly static Logger Logger = LogManager.GetCurrentClassLogger();

        static void Main(string[] args)
        {
            // Runs before the first log call so the startup message uses this configuration.
            Constants.LoggerConfig.Configure();
            Logger.Info("{message} {parameters}", "Starting RunService", string.Join(" ", args));

            if (args.Length == 0)
                return;

            ServiceController service = new ServiceController{ ServiceName = "CYMEVELService" };
            // Comparison is case-sensitive, so "-Start" matches neither branch.
            if (args[0].Equals("-start"))
            {
                Logger.Info("{message} {serviceName}", "Starting service", service.ServiceName);
                service.Start();
                // Without a timeout this call blocks until the service reaches Running.
                service.WaitForStatus(ServiceControllerStatus.Running);
            }
            else if (args[0].Equals("-continue"))
            {
                Logger.Info("{message} {serviceName}", "Continue service", service.ServiceName);
                service.Continue();
                service.WaitForStatus(ServiceControllerStatus.Running);
            }
        }
    }
}
