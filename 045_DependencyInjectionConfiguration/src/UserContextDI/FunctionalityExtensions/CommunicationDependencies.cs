/*
 * Adds the remote-communication services to a user's Unity container as one extension call. The
 * API clients, the element parser and the action factories are registered without a lifetime, so
 * each Resolve builds a new instance. The status sender, the non-blocking dispatcher and the
 * events client are singletons, shared by every consumer of that container for as long as the
 * container lives.
 */
using AuthServices;
using Communication.FilesMicroService;
using Communication.PublicApi;
using Communication.SpringApi;
using CoreStructure;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.RemoteCommunication.Actions;
using MSSqlServerBackup.Remote.Actions;
using RsyncCommunication.Actions;
using Unity;
using Unity.Injection;
using WebSocketCommunication.Dispatchers;
using RemoteCommands;

namespace DependencyInjectionConfiguration.UserContextDI.FunctionalityExtensions;

public static class CommunicationDependencies
{
    public static void RegisterCommunicationComponents(this IUnityContainer container)
    {
        container.RegisterType<PublicApiClient>();
        container.RegisterType<IRemoteServiceClient, RemoteServiceClient>();
        // Only the IRemoteServiceClient mapping is registered; code that resolves the concrete
        // RemoteServiceClient relies on Unity building unregistered concrete classes.
        container.RegisterType<RemoteElementParser>();
        // We need to register multi db task server information sender as a singleton
        // cause each client should be connected only once.
        container.RegisterSingleton<IKafkaSender, MSSqlServerBackup.Services.MultiDbTaskStatusInformer>();
        container.RegisterSingleton<INonBlockindMessageDispatcher, NonBlockingMessageDispatcher>();
        // One EventsClient per container, so the instance connected during start-up is the same
        // one the facade later exposes and closes.
        container.RegisterSingleton<EventsClient>();
        container.RegisterType<IDBBackupRemoteActionsFactory, DBBackupRemoteActionsFactory>();
        container.RegisterType<IActionsAbstractFactory, RemoteActionsFactory>();
        // Unity builds PackageCompressionFeature through its constructor taking one bool, passing
        // true, instead of picking and resolving a constructor itself.
        container.RegisterType<AbstractPackageCompressionFeature, PackageCompressionFeature>(new InjectionConstructor(true));
    }
}
