/*
 * Entry point that configures logging and decides which program to launch. When there are no
 * arguments, it starts the client with none. Otherwise it rebuilds the arguments into one string
 * and uses the first token to choose the client or agent starter. It forwards everything after
 * that token.
 */
using System;
using System.Linq;
using NLog;

namespace Launcher
{
    class Program
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        static void Main(string[] args)
        {
            Constants.LoggerConfig.Configure();
            Logger.Info("{message} {parameters}", "Launching application", string.Join(" ", args));
     
            if (args.Length > 0)
            {
                string parameters = "";
                // Arguments containing spaces are re-quoted, and each one gets a trailing space,
                // so ["-client", "a b"] becomes "-client \"a b\" ". Because of that trailing
                // space, IndexOf(' ') below always finds a match.
                parameters = args.Aggregate(parameters, (current, arg) => current + ((arg.Contains(" ") ? "\"" + arg + "\"" : arg) + " "));
               
                // If the first argument contained a space, its token starts with a quote and
                // matches neither flag. An unknown first token launches nothing.
                var startingParameter = parameters.Substring(0, parameters.IndexOf(' '));
                if (startingParameter.Equals("-client"))
                {
                    Logger.Info("{message} {parameters}", "Launching Client", parameters);
                    var starter = new ClientStarter();
                    // The forwarded string keeps the trailing space, e.g. "\"a b\" ".
                    starter.RunClient(parameters.Substring(parameters.IndexOf(' ') + 1));
                }

                if (startingParameter.Equals("-agent"))
                {
                    Logger.Info("{message} {parameters}", "Launching Client", parameters);
                    var starter = new AgentServiceStarter();
                    starter.RunService(parameters.Substring(parameters.IndexOf(' ') + 1));
                }
            }
            else
            {
                Logger.Info("{message} {parameters}", "Launching Client", "");
                var starter = new ClientStarter();
                starter.RunClient("");
            }
        }
    }
}
