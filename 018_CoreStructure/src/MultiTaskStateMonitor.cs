/*
 * Generic base that tracks the state of each item in a multi-item task. The constructor fixes the
 * set of items. AddMapping links the id carried by incoming messages to one stored item, and
 * StateChanged forwards each later message to that item's Update. Subclasses combine the item
 * states into one result through State.
 */
using MSSqlServerBackup.MultiTaskTransferInformation;
using NLog;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Immutable;

namespace CoreStructure
{
    public abstract class MultiTaskStateMonitor<
        StoredItemId,
        StoredItemState,
        MessageItemId,
        ItemStateMessage,
        TMultiTaskState> : IMultiTaskStateMonitor<ItemStateMessage, StoredItemId, TMultiTaskState>,
        IStateChanged<ItemStateMessage>
        where StoredItemState : IUpdatableProcessedItemState<ItemStateMessage>
        where ItemStateMessage : IHasId<MessageItemId>
    {
        protected readonly long MultiTaskId;
        private readonly ILogger _logger;

        /// <summary>
        /// A concurrent map, so mappings may be added while messages arrive. A second mapping for
        /// the same message id replaces the first.
        /// </summary>
        protected readonly ConcurrentDictionary<MessageItemId, StoredItemId>
            _representedStateIdByMessageId = new ConcurrentDictionary<MessageItemId, StoredItemId>();
        protected readonly ImmutableDictionary<StoredItemId, StoredItemState> _stateByBackupItemId;


        public abstract TMultiTaskState State { get; }

        protected MultiTaskStateMonitor(
            long multiTaskId,
            IDictionary<StoredItemId, StoredItemState> initialState,
            ILogger logger
            )
        {
            MultiTaskId = multiTaskId;
            _logger = logger;
            // Copied once, so items cannot be added later; every stored id used in AddMapping must
            // already be here.
            _stateByBackupItemId = initialState.ToImmutableDictionary();
        }

        public void AddMapping(ItemStateMessage message, StoredItemId representedStateId)
        {
            _representedStateIdByMessageId[message.Id] = representedStateId;
        }

        public void StateChanged(ItemStateMessage item)
        {
            // Messages whose id was never mapped are ignored. A mapping to a stored id missing
            // from the dictionary throws KeyNotFoundException.
            if (_representedStateIdByMessageId.TryGetValue(item.Id, out var id))
            {
                _stateByBackupItemId[id].Update(item);
            }
        }

        protected void PrintState()
        {
            // Logs at Fatal level, one line per item.
            _logger.Fatal($"Printing state");
            foreach (var keyValuePair in _stateByBackupItemId)
            {
                _logger.Fatal($"{keyValuePair.Key} + {keyValuePair.Value}");
            }
        }
    }
}
