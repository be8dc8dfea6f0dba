/*
 * Lets callers hand off messages without waiting: each call wraps the send in a delegate, posts it
 * to a queue and returns at once. A single background task, started lazily on the first call,
 * takes delegates off the queue and awaits them one at a time. Messages therefore go out in
 * posting order and never overlap, and a failed send does not stop later ones.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using Unity;
using WebSocketCommunication.Handlers;
using WebSocketCommunication.Messages;

namespace WebSocketCommunication.Dispatchers
{
    public class NonBlockingMessageDispatcher : MessageDispatcher, INonBlockindMessageDispatcher
    {
        private readonly CancellationToken _cancellationToken;
        /// <summary>
        /// An unbounded FIFO queue, so Post accepts every item and a slow consumer lets the backlog
        /// keep growing.
        /// </summary>
        private readonly BufferBlock<Func<Task>> _queue = new BufferBlock<Func<Task>>();
        private Task _task = null;
        private readonly object _locker = new object();

        public NonBlockingMessageDispatcher(IUnityContainer unityContainer, CancellationToken cancellationToken)
            : base(unityContainer)
        {
            _cancellationToken = cancellationToken;
        }

        public void DispatchNonBlocking<T>(WebSocketMessage<T> message, long? userId = null)
            where T : IContentMessage
        {
            // The lock ensures that concurrent first calls start only one consumer task.
            lock (_locker)
            {
                if (_task == null)
                {
                    _task = Task.Run(async () =>
                    {
                        while (!_cancellationToken.IsCancellationRequested)
                        {
                            // The token is checked only between items and is not passed to
                            // ReceiveAsync, so after cancellation the loop still waits for one
                            // more posted item before it stops.
                            var queuedSend = await _queue.ReceiveAsync();
                            try
                            {
                                await queuedSend();
                            }
                            catch (Exception)
                            {
                                // A failed send must not stop the loop; later messages still go out.
                            }
                        }
                    });
                }
            }

            // The handler is resolved when the consumer runs this delegate, not at the moment the
            // message is posted.
            Task sendMessageTask()
            {
                var handler = unityContainer.Resolve<IMessagesHandler<T>>();
                return handler.Handle(message, userId);
            }

            _queue.Post(sendMessageTask);
        }
    }
}
