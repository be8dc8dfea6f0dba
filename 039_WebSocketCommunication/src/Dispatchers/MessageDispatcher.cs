/*
 * Hands each message to the handler that the Unity container registers for its content type, and
 * awaits delivery before returning.
 */
using System;
using System.Threading.Tasks;
using Unity;
using WebSocketCommunication.Handlers;
using WebSocketCommunication.Messages;

namespace WebSocketCommunication.Dispatchers
{
    public class MessageDispatcher : IMessageDispatcher
    {
        protected readonly IUnityContainer unityContainer;

        public MessageDispatcher(IUnityContainer unityContainer)
        {
            this.unityContainer = unityContainer;
        }
        public async Task Dispatch<T>(WebSocketMessage<T> message, long? userId = null)
            where T : IContentMessage
        {
            // The handler is resolved again on every call, so the registration for T alone decides
            // between broadcast and single-recipient delivery.
            var handler = unityContainer.Resolve<IMessagesHandler<T>>();
            await handler.Handle(message, userId);
        }
    }
}
