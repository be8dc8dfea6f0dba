/*
 * Wires the WebSocket layer into ASP.NET Core and Unity. UseWebSocketService adds
 * WebSocketMiddleWare to the pipeline. RegisterWebSocketComponents registers the sender, the
 * authentication and receiver helpers and the message dispatcher, and maps each outgoing content
 * type to a SendToSingle or SendToAll handler.
 */
using Microsoft.AspNetCore.Builder;
using Unity;
using WebSocketCommunication.BackgroundServices;
using WebSocketCommunication.Dispatchers;
using WebSocketCommunication.Handlers;
using WebSocketCommunication.Messages.OutgoingMessages;
using WebSocketCommunication.Services;

namespace WebSocketCommunication
{
    public static class WebSocketMiddleWareExtension
    {
        public static IApplicationBuilder UseWebSocketService(this IApplicationBuilder builder)
        {
            return builder.UseMiddleware<WebSocketMiddleWare>();
        }

        public static void RegisterWebSocketComponents(this IUnityContainer container)
        {
            // Registered without a lifetime, these follow Unity's transient default of a new
            // instance per resolution.
            container.RegisterType<IWebSocketSender, WebSocketSender>();
            container.RegisterType<WebSocketAuthenticateService>();
            container.RegisterType<MessagesReceiverHelper>();
            // A singleton, so every component that resolves it shares one connection set.
            container.RegisterSingleton<WebSocketService>();
            // Restore progress, state and download-conflict payloads go to SendToSingle; restart,
            // update, monitoring and maintainer payloads go to SendToAll.
            container.RegisterType<IMessagesHandler<RestoreProgressContent>, SendToSingle<RestoreProgressContent>>();
            container.RegisterType<IMessagesHandler<FilesRestoreProgressContent>, SendToSingle<FilesRestoreProgressContent>>();
            container.RegisterType<IMessagesHandler<RestoreMajorContent>, SendToSingle<RestoreMajorContent>>();
            container.RegisterType<IMessagesHandler<RestoreMinorContent>, SendToSingle<RestoreMinorContent>>();
            container.RegisterType<IMessagesHandler<ProcessMajorState>, SendToSingle<ProcessMajorState>>(); 
            container.RegisterType<IMessagesHandler<ProcessMinorState>, SendToSingle<ProcessMinorState>>(); 
            container.RegisterType<IMessagesHandler<DownloadConflict>, SendToSingle<DownloadConflict>>();
            container.RegisterType<IMessagesHandler<RestartClientsContent>, SendToAll<RestartClientsContent>>();
            container.RegisterType<IMessagesHandler<UpdateReadyToPerformContent>, SendToAll<UpdateReadyToPerformContent>>();
            container.RegisterType<IMessagesHandler<MonitoringInactivityContent>, SendToAll<MonitoringInactivityContent>>();
            container.RegisterType<IMessagesHandler<ConnectionMaintainerContent>, SendToAll<ConnectionMaintainerContent>>();
            container.RegisterType<IMessageDispatcher, MessageDispatcher>();
            // The connection maintainer is one shared instance.
            container.RegisterSingleton<ISocketConnectionMaintainer, SocketConnectionMaintainer>();
        }
    }
}
