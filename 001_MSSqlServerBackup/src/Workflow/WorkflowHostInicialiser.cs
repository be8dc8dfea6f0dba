/*
 * Builds the dependency injection service provider for the WorkflowCore host: logging goes through
 * NLog, workflow state persists to a SQLite file at the given path, and the number of workflows
 * running at once is capped. The provider is built on the supplied Unity container, so
 * registrations made there resolve alongside the workflow services.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using NLog;
using NLog.Extensions.Logging;
using System;
using Unity;
using Unity.Microsoft.DependencyInjection;
using WorkflowCore.Models;
using ILogger = NLog.ILogger;

namespace MSSqlServerBackup.Workflow
{
    public class WorkflowHostInicialiser
    {
        private readonly ILogger _logger;

        public WorkflowHostInicialiser(ILogger logger)
        {
            _logger = logger;
        }

        public IServiceProvider ConfigureServices(int totalMaxConcurrentWorkflows, string sqlitePath,
            IUnityContainer unityContainer)
        {
            var services = new ServiceCollection();
            ConfigureLogging(services);

            var connectionString = $"Data Source={sqlitePath}";

            services.AddWorkflow(x =>
            {
                // The true argument lets the SQLite persistence provider create the database when
                // it does not exist yet.
                x.UseSqlite(connectionString, true);

                x.UseMaxConcurrentWorkflows(totalMaxConcurrentWorkflows);
            });

            IServiceProvider serviceProvider = services.BuildServiceProvider(unityContainer);

            _logger.Info("{message} {databasePath}", "Workflow host configured ", sqlitePath);

            return serviceProvider;
        }

        private void ConfigureLogging(IServiceCollection services)
        {
            services.AddLogging(loggingBuilder =>
            {
                loggingBuilder.SetMinimumLevel(Microsoft.Extensions.Logging.LogLevel.Trace);

                loggingBuilder.AddNLog();

                // Categories starting with WorkflowCore log only at Warning and above, while all
                // others keep the Trace minimum; for example, an Information message from
                // WorkflowCore is dropped.
                loggingBuilder.AddFilter("WorkflowCore", Microsoft.Extensions.Logging.LogLevel.Warning);
            });
        }
    }
}
