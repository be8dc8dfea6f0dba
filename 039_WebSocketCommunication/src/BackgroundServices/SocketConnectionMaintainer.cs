/*
 * Sends a connectionMaintainer event through the injected dispatcher again and again, with a fixed
 * pause between rounds. Init runs the loop on the caller's task and returns only once the token is
 * cancelled. Each round calls DoJob and logs any exception as a warning, then waits the interval.
 * A failing dispatch therefore never ends the loop; only cancellation does.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using WebSocketCommunication.Dispatchers;
using WebSocketCommunication.Messages;
using WebSocketCommunication.Messages.OutgoingMessages;

namespace WebSocketCommunication.BackgroundServices
{
    public class SocketConnectionMaintainer : ISocketConnectionMaintainer
    {
        private readonly IMessageDispatcher _messageDispatcher;
        private readonly ILogger _logger;
        private TimeSpan _interval;

        public SocketConnectionMaintainer(
            IMessageDispatcher messageDispatcher,
            ILogger logger
            )
        {
            _messageDispatcher = messageDispatcher;
            _logger = logger;
        }

        public async Task Init(TimeSpan interval, CancellationToken cancellationToken)
        {
            _interval = interval;

            while (!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    await DoJob(cancellationToken);
                }
                catch (Exception ex)
                {
                    _logger.Warn(ex, "{message}", "Backup tasks cleanup - error");
                }

                // The delay observes the token, so a cancellation during the wait ends Init with a
                // TaskCanceledException rather than a normal return.
                await Task.Delay(_interval, cancellationToken);
            }
        }

        private async Task DoJob(CancellationToken cancellationToken)
        {
            // A new message with empty content is built each round, and the container registration
            // behind the dispatcher decides which handler delivers it.
            var maintainerMessage = new WebSocketMessage<ConnectionMaintainerContent>(EventNames.ConnectionMaintainer, new ConnectionMaintainerContent());
            await _messageDispatcher.Dispatch(maintainerMessage);
        }
    }
}
