/*
 * Registers the transfer group checker and task factories in Unity. Only the file backup transfer
 * group provider is a singleton; the checker and both factories are rebuilt on each resolve.
 */
using BackupManagement;
using MSSqlServerBackup.Remote.Tasks;
using CoreStructure.AllBackupTypes;
using CoreStructure.ApiContracts.ApiResponses;
using CoreStructure.HighLevelLogic;
using CoreStructure.RemoteCommunication.Rsync;
using CoreStructure.TransferTasksManagement;
using HighLevel.Managers;
using Synchronization.Providers;
using RsyncCommunication;
using SynchDb.DomainReposities.BackupConfiguration.DatabaseBackupRepositories;
using SynchDb.DomainReposities.BackupConfiguration.DatabaseBackupServices;
using TransferGroupsComponents;
using Unity;

namespace DependencyInjectionConfiguration.UserContextDI.FunctionalityExtensions
{
    public static class TaskGroupDependencies
    {
        public static void RegisterTaskGroupComponents(this IUnityContainer container)
        {
            // Transient, so any state it holds lives only as long as its consumer.
            container.RegisterType<ITransferGroupsChecker, TransferGroupsChecker>();            

            container.RegisterType<IDatabaseBackupTransferTasksFactory, DatabaseBackupTransferTasksFactory>();
            container.RegisterType<ITransferTasksFactory, TransferTasksFactory>();
            // One provider per container, so all consumers receive the same transfer groups it
            // hands out.
            container.RegisterSingleton<IFileBackupTransferGroupProvider, FileBackupTransferGroupProvider>();
        }
    }
}
