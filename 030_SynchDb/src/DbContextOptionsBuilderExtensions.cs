/*
 * Sends Entity Framework Core's log output to the console through NLog. AddNlogLogging builds its
 * own NLog configuration with one console target that receives every level. It then wraps that
 * configuration as a Microsoft.Extensions.Logging factory and installs it on the options builder.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using NLog;
using NLog.Config;
using NLog.Extensions.Logging;
using NLog.Targets;

namespace SynchDb
{
    internal static class DbContextOptionsBuilderExtensions
    {
        public static void AddNlogLogging(this DbContextOptionsBuilder builder)
        {
            var nlogConfig = new LoggingConfiguration();
            var logconsole = new ConsoleTarget();
            nlogConfig.AddTarget("all", logconsole);
            nlogConfig.AddRuleForAllLevels(logconsole);
            // A separate LogFactory instance keeps this configuration apart from NLog's global
            // LogManager setup.
            var factory = new LogFactory(nlogConfig);
            var result = new NLogLoggerProvider(new NLogProviderOptions(), factory);
            var resultLogFactory = new NLogLoggerFactory(result);
            builder.UseLoggerFactory(resultLogFactory);
        }
    }
}
