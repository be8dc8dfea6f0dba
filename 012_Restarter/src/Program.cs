/*
 * Reads command-line flags and picks one Restarter action. No arguments restarts the service,
 * -close alone stops it, -close with -client closes the GUI, and -client alone restarts the GUI.
 */
using System.Linq;
using Constants;
using NLog;

namespace Restarter
{
    internal class Program
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private static void Main(string[] args)
        {
            // Logging is configured before the first log call so that call is captured.
            LoggerConfig.Configure();
            var restarter = new Restarter();

            Logger.Info("{message} {parameters}", "Starting Restarter", string.Join(" ", args));

            if (args.Length == 0)
            {
                restarter.RestartService();
            }
            // Arguments that match neither flag hit no branch, so the program only logs and exits.
            if (args.Length != 0)
            {
                // Matching is exact and case-sensitive. SingleOrDefault throws
                // InvalidOperationException if the same flag is passed twice.
                string argToClose = args.SingleOrDefault(x => x.Equals("-close"));
                string argToClient = args.SingleOrDefault(x => x.Equals("-client"));
                if (argToClose != null && argToClient == null)
                {
                    Logger.Info("{message}", "Closing service");
                    restarter.CloseService();
                }
                if (argToClose != null && argToClient != null)
                {
                    Logger.Info("{message}", "Closing gui");
                    restarter.CloseGui();
                }

                if (argToClose == null && argToClient != null)
                {
                    Logger.Info("{message}", "Restarting gui");
                    restarter.RestartGui();
                }
            }
        }
    }
}
