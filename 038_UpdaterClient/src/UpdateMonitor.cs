/*
 * Turns update consumer events into websocket messages. A restart request becomes a
 * restartApplication message, and a ready update becomes updateReadyToPerform. Subscriptions
 * happen in the constructor, so the instance must be created once and kept alive. Registration
 * makes it a singleton and resolves it eagerly for that reason.
 */
using System;
using UpdateConsumer;
using UpdateDownloader;
using WebSocketCommunication.Dispatchers;
using WebSocketCommunication.Messages;
using WebSocketCommunication.Messages.OutgoingMessages;

namespace UpdaterClient
{
    public class UpdateMonitor
    {
        private readonly UpdateConsumer.UpdateConsumer _updateConsumer;
        private readonly IMessageDispatcher _messageDispatcher;
        private readonly NLog.ILogger _logger;

        public UpdateMonitor(UpdateConsumer.UpdateConsumer updateConsumer, IMessageDispatcher messageDispatcher, NLog.ILogger logger)
        {
            _updateConsumer = updateConsumer;
            _messageDispatcher = messageDispatcher;
            _logger = logger;

            // These handlers are never detached, so a second instance would dispatch every message
            // a second time.
            _updateConsumer.RestartClients += OnRestartClients;
            _updateConsumer.UpdateReadyToPerform += OnUpdateReadyToPerform;
        }

        private void OnRestartClients(object sender, EventArgs eventArgs)
        {
            _logger.Info("{message}", "Restart Clients invoked agent");
            var restartClientsContent = new RestartClientsContent();
            var messageWithCode = new WebSocketMessage<RestartClientsContent>("restartApplication", restartClientsContent);
            _messageDispatcher.Dispatch(messageWithCode);
        }

        /// <summary>
        /// Public, unlike the restart handler, but it only builds the message and hands it to the
        /// dispatcher.
        /// </summary>
        public void OnUpdateReadyToPerform(object sender, EventArgs eventArgs)
        {
            var updateReadyToPerformContent = new UpdateReadyToPerformContent();

            var messageWithCode =
                new WebSocketMessage<UpdateReadyToPerformContent>("updateReadyToPerform", updateReadyToPerformContent);
            _messageDispatcher.Dispatch(messageWithCode);
        }
    }
}
