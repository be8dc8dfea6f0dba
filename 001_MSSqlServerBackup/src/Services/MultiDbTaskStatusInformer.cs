/*
 * Buffers event messages and forwards them from a background loop as Kafka-send remote actions
 * over a single rsync progress-reporting session. Callers enqueue through AddMessage at any time.
 * Init must be called to start the consuming loop, which runs until the token is cancelled. While
 * the session is connected, an idle wait longer than the receive timeout breaks the session.
 */
using CoreStructure;
using CoreStructure.RemoteCommunication.Rsync;
using CoreStructure.Serialization;
using Helpers;
using Microsoft.Extensions.DependencyInjection;
using MSSqlServerBackup.Remote.Actions;
using Newtonsoft.Json;
using NLog;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;

namespace MSSqlServerBackup.Services
{
    public class MultiDbTaskStatusInformer : IKafkaSender
    {
        /// <summary>
        /// Unbounded queue shared by AddMessage (the producer side) and the Start loop (the only
        /// consumer).
        /// </summary>
        private readonly BufferBlock<EventObject> _queue = new BufferBlock<EventObject>();
        private readonly IRSyncConnector _rsyncConnector;
        private readonly ILoggedUserContext _userContext;
        private readonly ILogger _logger;
        private readonly JsonSerializerSettings SerializationSettings;
        public readonly Guid GuidValue = Guid.NewGuid();
        /// <summary>
        /// Measured in minutes; see GetTimeSpanBasedOnConnectionState.
        /// </summary>
        private const int _messageReceiveTimeout = 4;

        public MultiDbTaskStatusInformer(IRSyncConnector rsyncConnector, ILoggedUserContext userContext, ILogger logger, SerializationConfig serializationConfig)
        {
            _rsyncConnector = rsyncConnector;
            _userContext = userContext;
            _logger = logger;
            SerializationSettings = serializationConfig.Settings;
            // Sets null handling on the settings object taken from the config, so null properties
            // are left out of the serialized messages.
            SerializationSettings.NullValueHandling = NullValueHandling.Ignore;
        }

        public void AddMessage(object message, string eventName)
        {
            _queue.Post(new EventObject(message, eventName));
        }

        public void Init(CancellationToken cancellationToken)
        {
            // Returns immediately. The LongRunning option asks the scheduler for a dedicated
            // thread for the loop.
            Task.Factory.StartNew(() => Start(cancellationToken), cancellationToken, TaskCreationOptions.LongRunning, TaskScheduler.Default);
        }

        public async Task Start(CancellationToken cancellationToken)
        {
            // A single session is created once and reused for every message during the loop's
            // lifetime.
            IRemoteActionSession session = _rsyncConnector.CreateReportProgressSession();

            while (!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    // Cancellation during the wait throws OperationCanceledException. The general
                    // catch logs it, and the loop then exits because the token is cancelled.
                    var eventObject = await _queue.ReceiveAsync(GetTimeSpanBasedOnConnectionState(session), cancellationToken);
                    var action = new SendKafkaMessageRemoteAction(_userContext, _logger, eventObject.EventName, eventObject.Content, SerializationSettings);
                    session.PerformAction(action);
                }
                catch (TimeoutException)
                {
                    // Idle timeout: the session is broken, the loop keeps running, and the next
                    // wait length is picked again from the session state.
                    _logger.Warn("{message}", "Timeout elapsed, closing Rsync session responsible for Kafka messaging.");
                    session.Break();
                }
                catch (Exception ex)
                {
                    // Any other failure is logged as a warning. The message being handled is
                    // dropped and the loop continues.
                    _logger.Warn(ex);
                }
            }

            session.Break();
        }

        private TimeSpan GetTimeSpanBasedOnConnectionState(IRemoteActionSession session)
        {
            // When connected, the wait is 4 minutes. In any other state, -1 ms is used, which
            // ReceiveAsync treats as an infinite wait, so no timeout occurs.
            return session.ConnectionState == ConnectionState.Connected ? TimeSpan.FromMinutes(_messageReceiveTimeout) : TimeSpan.FromMilliseconds(-1);
        }

        /// <summary>
        /// Pairs the message payload with its event name for the queue.
        /// </summary>
        private class EventObject
        {
            public readonly object Content;
            public readonly string EventName;

            public EventObject(object content, string eventName)
            {
                Content = content;
                EventName = eventName;
            }
        }
    }
}
