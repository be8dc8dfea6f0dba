/*
 * Registers transfer components in Unity: a shared scheduler, statistics, connection checking, the
 * rsync connector, token storage, the task manager and error limiting, all singletons except
 * SessionCountDeterminer. It also defines a container extension that adds a build strategy, which
 * writes an Info log entry before and after Unity builds any object.
 */
using BackupManagement.SourceAccess;
using BackupManagement;
using HighLevel.CleanupServices;
using TransferGroupsComponents;
using CoreStructure.NetworkBackupErrorLimiter;
using FileBackup;
using FileBackup.TransferTaskManagement;
using CoreStructure.RemoteCommunication.Rsync;
using CoreStructure.TransferTasksManagement;
using Helpers.Chron;
using RsyncCommunication;
using System;
using BackupManagement.TransferTaskManagement;
using Unity;

namespace DependencyInjectionConfiguration.UserContextDI.FunctionalityExtensions
{
    public static class TransferDependencies
    {
        public static void RegisterTransferComponents(this IUnityContainer container)
        {
            // Concrete singleton resolved as ChronMaster itself; one instance per container.
            container.RegisterSingleton<ChronMaster>();
            container.RegisterSingleton<IUploadTasksStatistics, TransferTaskManagerStatistics>();
            container.RegisterSingleton<IInternetConnectionChronServant, RsyncConnectionChecker>();
            // Every consumer of IRSyncConnector shares this single connector.
            container.RegisterSingleton<IRSyncConnector, ThrottledRSyncConnector>();
            container.RegisterSingleton<ITokenRepository, SimpleTokenRepository>();
            // Transient concrete type, built anew on each resolve.
            container.RegisterType<SessionCountDeterminer>();
            container.RegisterSingleton<ITransferTasksManager, TransferTasksManager>();
            container.RegisterSingleton<INetworkBackupErrorLimiter, NetworkBackupErrorLimiter>();
        }
    }

    /// <summary>
    /// Its Initialize method runs when the extension is added to a container.
    /// </summary>
    internal class UnityLoggingExtension : Unity.Extension.UnityContainerExtension
    {
        private readonly NLog.ILogger _logger;

        public UnityLoggingExtension(NLog.ILogger logger)
        {
            _logger = logger;
        }

        protected override void Initialize()
        {
            // PreCreation places the strategy's pre-build step before the object is created.
            Context.Strategies.Add(new LoggingStrategy(_logger), Unity.Builder.UnityBuildStage.PreCreation);
        }

        private class LoggingStrategy : Unity.Strategies.BuilderStrategy
        {
            private readonly NLog.ILogger _logger;

            public LoggingStrategy(NLog.ILogger logger)
            {
                _logger = logger;
            }

            public override void PreBuildUp(ref Unity.Builder.BuilderContext context)
            {
                // Logs the concrete type being built and the type that was requested.
                _logger.Info("{message} {resolved} {resolvedFor}",
                    "Unity PreBuildUp", context.Type, context.RegistrationType);
                // Passing the context on keeps any base-class processing intact.
                base.PreBuildUp(ref context);
            }

            public override void PostBuildUp(ref Unity.Builder.BuilderContext context)
            {
                // Logs the same two types once building of the object has finished.
                _logger.Info("{message} {resolved} {resolvedFor}",
                    "Unity PostBuildUp", context.Type, context.RegistrationType);
                base.PostBuildUp(ref context);
            }
        }
    }
}
