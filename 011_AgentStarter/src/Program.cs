/*
 * Starts the service and, if arguments were given, forwards them to an agent client; returns 1
 * only when starting the service throws.
 */
using System;
using System.Linq;

using NLog;

using Constants;

namespace AgentStarter
{
    public class Program
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        public static int Main(string[] args)
        {
            #region Set Arguments and Log file
            // Runs before the try so the start-failure path below can already log.
            LoggerConfig.Configure();
            #endregion
            try
            {
                Logger.Info("{message} {parameters} {serviceName}", "Run Service invoked", string.Join(" ", args), "IBARDService");

                new ServiceManager.ServiceRunner(320).RunService();
            }
            catch (Exception ex)
            {
                Logger.Error("{message} {serviceName} {exception}", "Error trying to start Service", "IBARDService", ex);

                return 1;
            }

            if (args.Length > 0)
            {
                string argument = "";
                // Each argument gets a trailing space, so {"a","b"} becomes "a b ", unlike the
                // space-joined log text above.
                argument = args.Aggregate(argument, (current, arg) => current + (arg + " "));
                var client = new ServiceManager.AgentClient();
                try
                {
                    Logger.Info("{message} {parameters}", "Sending parameters to client", argument);
                    // Wait blocks until sending ends; a failure arrives here wrapped in an
                    // AggregateException.
                    client.SendParameters(argument).Wait();
                }
                catch (Exception ex)
                {
                    Logger.Error("{message} {exception}", "Error sending parameters to client", ex);
                    // A send failure is only reported; the exit code stays 0.
                    Console.WriteLine(ex);
                }
            }

            return 0;
        }
    }
}
