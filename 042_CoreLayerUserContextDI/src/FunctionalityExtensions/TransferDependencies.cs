/*
 * Registers the transfer task, rsync connection and token services into a Unity container, mostly
 * as singletons shared by every resolve.
 */
using TransferGroupsComponents;
using CoreStructure.RemoteCommunication.Rsync;
using RsyncCommunication;
using BackupManagement;
using Unity;
using CoreStructure.TransferTasksManagement;
using Synchronization;
using BackupManagement.TransferTaskManagement;
using FileBackup;
using FileBackup.TransferTaskManagement;

namespace CoreLayer.UserContextDI.FunctionalityExtensions
{
    public static class TransferDependencies
    {
        public static void RegisterTransferComponents(this IUnityContainer container)
        {
            container.RegisterSingleton<IUploadTasksStatistics, TransferTaskManagerStatistics>();
            container.RegisterSingleton<IInternetConnectionChronServant, RsyncConnectionChecker>();
            container.RegisterSingleton<IRSyncConnector, ThrottledRSyncConnector>();
            // The empty InjectionConstructor makes Unity use the parameterless constructor, and
            // the stub is transient.
            container.RegisterType<RemoteActionsStub>(new Unity.Injection.InjectionConstructor());
            container.RegisterSingleton<ITokenRepository, SimpleTokenRepository>();
            // SessionCountDeterminer is transient, while the transfer tasks manager stays a single
            // instance per container.
            container.RegisterType<SessionCountDeterminer>();
            container.RegisterSingleton<ITransferTasksManager, TransferTasksManager>();
        }
    }
}
