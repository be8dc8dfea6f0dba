/*
 * Tracks the state of a multi-item backup task and publishes it as major and minor update messages
 * to both Kafka and a non-blocking websocket dispatcher. Incoming transfer messages enter through
 * StateChanged under a shared lock and are processed by the base monitor. The SendMajorUpdate and
 * SendMinorUpdate overrides filter the actions and build a message with BuildMajorState or
 * BuildMinorState. They then send it to both channels, logging and swallowing send errors. A major
 * state switches to a variant carrying the current item whenever the actively uploading item
 * changes or stops, which BuildMajorState detects by remembering the last active item between
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ApiControllers;
using CoreStructure;
using CoreStructure.HighLevelLogic.Schedules;
using CoreStructure.MultiBackupTask.State;
using CoreStructure.MultiBackupTask.State.Model;
using CoreStructure.MultiBackupTask.State.Model.TransferInfo;
using ITransferInfo = CoreStructure.MultiBackupTask.State.Model.TransferInfo.ITransferInfo;
using CoreStructure.MultiTaskTransferInformation.Model;
using CoreStructure.Serialization;
using Newtonsoft.Json;
using NLog;
using WebSocketCommunication.Dispatchers;
using WebSocketCommunication.Messages;
using WebSocketCommunication.Messages.OutgoingMessages;

namespace MSSqlServerBackup.Services
{
    public abstract class MultiTaskStateMonitorBase : MultiTaskStateMonitor<long, ITransferInfo>
    {
        private readonly INonBlockindMessageDispatcher _dispatcher;
        private readonly IKafkaSender _kafkaSender;
        private readonly IScheduleService _scheduleService;
        /// <summary>
        /// Passed unchanged to the schedule service, so it must be whatever id that service
        /// expects, including null.
        /// </summary>
        private readonly long? _scheduleId;
        /// <summary>
        /// Wraps the abstract GetBackupStartTime and is read only when a major state is built, for
        /// LastBackupTime.
        /// </summary>
        private ExecuteAndCacheIfOk<DateTime?> BackupStartTimeValueHolder;
        /// <summary>
        /// Used only to serialize outgoing messages for the debug log.
        /// </summary>
        private readonly JsonSerializerSettings _jsonSettings;

        protected abstract DateTime? GetBackupStartTime();
        public ITaskInformation BackupIdentity { get; set; }
        /// <summary>
        /// Copied into the Version of every major state message; minor state messages do not carry
        /// it.
        /// </summary>
        public int _version { get; set; }

        /// <summary>
        /// Guards state processing, finishing, extending and recent-state reads; protected so
        /// subclasses can serialize their own work against the same monitor.
        /// </summary>
        protected readonly object _locker = new object();

        /// <summary>
        /// Item id of the upload last seen active, kept between calls so BuildMajorState can tell
        /// when the uploading item changes or stops.
        /// </summary>
        private Guid? _activeItemProcessId = null;

        /// <summary>
        /// Taken under _locker so finishing cannot interleave with a StateChanged being processed
        /// on another thread.
        /// </summary>
        public override Status SetStatusFinished()
        {
            lock (_locker)
            {
                return base.SetStatusFinished();
            }
        }

        public MultiTaskStateMonitorBase(ITaskInformation taskInformation, 
            IList<ExtendedBackupUpdatableProcessedInfo> initialState, 
            INonBlockindMessageDispatcher dispatcher, 
            IKafkaSender kafkaSender, 
            IScheduleService scheduleService, 
            long? scheduleId, 
            ILogger logger,
            int version) : base(initialState, logger)
        {
            BackupIdentity = taskInformation;
            _dispatcher = dispatcher;
            _kafkaSender = kafkaSender;
            _scheduleService = scheduleService;
            _scheduleId = scheduleId;
            // The indented, null-omitting settings only shape the debug log output built in
            // SendUpdate.
            _jsonSettings = new SerializationConfig().Settings;
            _jsonSettings.Formatting = Formatting.Indented;
            _jsonSettings.NullValueHandling = NullValueHandling.Ignore;
            // A fixed pseudo-item under MultiTaskActionsItemId is added next to the real items.
            // Its values are -1 and an empty name, so it can never be mistaken for a real item,
            // and it is not seen in the items, which it would keep from ever finishing.
            _stateByInternalItemId.Add(MultiTaskActionsItemId, new ExtendedBackupUpdatableProcessedInfo(-1L, string.Empty, -1, seenInItems: false));
            BackupStartTimeValueHolder = new ExecuteAndCacheIfOk<DateTime?>(GetBackupStartTime);
            _version = version;
        }

        /// <summary>
        /// Any exception from the base processing is logged and swallowed, so the calling thread
        /// never sees a failure from an update message.
        /// </summary>
        public override void StateChanged(ITransferInfo updateMessage)
        {
            try
            {
                lock (_locker)
                {
                    base.StateChanged(updateMessage);
                }
            }
#pragma warning disable 168
            catch (Exception e)
#pragma warning restore 168
            {
                _logger.Error(e, "{message}", "Error processing state changed message");
                //nie ma co rzucac wyjatku dalej przez watki !!
            }
        }

        /// <summary>
        /// Rebuilt from _stateByInternalItemId on every access, skipping entries not seen in items,
        /// such as the pseudo-item. The warning status is applied before the error status, so an
        /// item listed in both ends as Completed with Error. Progress is cleared for items with no
        /// upload action.
        /// </summary>
        protected override List<Item> Items => _stateByInternalItemId.Values.Where(x => x.SeenInItems).Select(x => x.ToItem()).Select(x =>
        {
            //poprawiamy status, ktory jest martwy, bo sie nie aktualizuje nigdzie
            if(finishedWithWarnings.Contains(x.ProcessItemId))
            {
                x.Status = Status.CompletedStatus(Status.StatusOutcome.Warning);
            }
            var finishWithError = FinishedWithErrors.Contains(x.ProcessItemId);
            if (finishWithError)
            {
                x.Status = Status.CompletedStatus(Status.StatusOutcome.Error);
            }
            if (!ItemsWithUploadAction.Contains(x.ProcessItemId))
            {
                x.Progress = null;
            }
            return x;
        }).ToList();

        protected virtual ProcessMajorState BuildMajorState(IList<BackupAction> actions, List<Item> items)
        {
            // Because clearing happens before setting, a batch holding a completed upload for item
            // 3 and an active one for item 5 leaves 5 as active. A batch with neither keeps the
            // previous value.
            var oldProcessId = _activeItemProcessId; //wykorzystywane tylko do sprawdzenia, czy zmienilismy cos w tym miejscu kodu
            // Finished uploads are checked first and clear the active item. A finished upload is
            // certain to have stopped, while a new upload may not be reported as running yet.
            var finishedUploads = actions.Where(a => a.Type.Name == BackupAction.ActionType.TypeName.FileUpload && a.State.Status.Type == Status.StatusType.Completed);
            if (finishedUploads.Any()) //sprawdzamy w taki sposob, bo napewno wiemy, co przestalo juz wysylac, w tym czasie ktos inny moze nie zdazyc wyslac pierwszy
            {
                _activeItemProcessId = null;
            }
            var activeUploads = actions.Where(a => a.Type.Name == BackupAction.ActionType.TypeName.FileUpload && a.State.Status.Type == Status.StatusType.Active).ToList();
            // Several active uploads are only logged; the first one found becomes the active item.
            if (activeUploads.Count > 1)
            {
                _logger.Warn("{message} {concurrentUploadsCount}", "few concurrent uploads", activeUploads.Count);
            }
            if (activeUploads.Any())
            {
                _activeItemProcessId = activeUploads.First().ItemId; //w zasadzie zbedne, pamietajmy jedynie, ze tylko jedno uploadowanie moze byc aktywne
            }

            var state = new MajorState
            {
                Status = _actualStatus,
                LastBackupTime = BackupStartTimeValueHolder.GetValue(),
                NextBackupTime = _scheduleService.GetScheduleNextRunTime(_scheduleId),
            };

            // Taken together, the three clauses amount to the new active id differing from the old
            // one, including a change to or from null.
            if ((_activeItemProcessId == null && oldProcessId != null) || (_activeItemProcessId != null && oldProcessId != _activeItemProcessId) || (_activeItemProcessId != null && oldProcessId == null)) //czyli przestalismy wysylac lub nastapila zmiana procesu wysylajacego
            {
                // The item is taken from a fresh build of Items. First throws if no seen item
                // carries that id; null is passed when the upload stopped.
                var currentItem = _activeItemProcessId != null ? Items.First(x => x.ProcessItemId == _activeItemProcessId.Value) : null;
                return BuildMajorStateObject(state, actions, items, currentItem, true);
            }
            else
            {
                return BuildMajorStateObject(state, actions, items);
            }
        }

        /// <summary>
        /// Empty action or item lists become null. Both branches stamp _version, and the
        /// current-item variant is used only when the caller asks for it.
        /// </summary>
        private ProcessMajorState BuildMajorStateObject(MajorState state, IList<BackupAction> actions, List<Item> items, Item currentItem = null, bool sendInformationAboutCurrentItem = false)
        {
            var actionsList = ListOrNull(actions);
            var itemsList = ListOrNull(items);
            if (sendInformationAboutCurrentItem)
            {
                var stateWithCurrentItem = new ProcessMajorStateWithCurrentItem(BackupIdentity, currentItem) { State = state, Actions = actionsList, Items = itemsList };
                stateWithCurrentItem.Version = _version;
                return stateWithCurrentItem;
            }
            else
            {
                var majorState = new ProcessMajorState(BackupIdentity) { State = state, Actions = actionsList, Items = itemsList };
                majorState.Version = _version;
                return majorState;
            }
        }

        /// <summary>
        /// Taken under _locker. The first argument gets the filtered actions, while both state
        /// builders get the unfiltered Actions. BuildMajorState here also updates
        /// _activeItemProcessId, so a change seen by this call is no longer reported as a change by
        /// the next major update.
        /// </summary>
        public override RecentState GetRecentState()
        {
            lock (_locker)
            {
                return new RecentState(
                        Actions.Where(ActionMayBeImportantToUser).ToList(),
                        Items,
                        BackupIdentity, 
                        BuildMinorState(Actions, Items),
                        BuildMajorState(Actions, Items)
                    );
            }
        }

        /// <summary>
        /// Counts come from the base Actions tallies, not from any filtered list.
        /// </summary>
        private ActionOutcomeCounts GetActionOutcomeCounts() => new ActionOutcomeCounts
            (Actions.ActionsCompletedWithSuccess, Actions.ActionsCompletedWithWarning, Actions.ActionsCompletedWithError);

        private BackupMinorState GetBackupMinorState()
        {
            // Counts completed items among all current Items after the status overrides, e.g. 3 of
            // 4 completed gives Value 3 and Max 4.
            var progress = new Progress { Value = Items.Count(x => x.Status.Type == Status.StatusType.Completed), Max = Items.Count, Unit = Progress.ProgressUnit.Item };
            return new BackupMinorState(progress, GetActionOutcomeCounts());
        }

        /// <summary>
        /// Actions may be null here, but items may not; SendUpdate and GetRecentState both pass
        /// non-null item lists. The State part always covers all items and actions, even when the
        /// message lists only some of them.
        /// </summary>
        protected virtual ProcessMinorState BuildMinorState(IList<BackupAction> actions, List<Item> items)
        {
            var actionsStates = actions?.Select(x => new MinorUpdateAction(x)).ToList();
            var itemsStates = items.Select(x => new MinorUpdateItem(x)).ToList();


            return new ProcessMinorState(BackupIdentity) { State = GetBackupMinorState(), Actions = ListOrNull(actionsStates), Items = ListOrNull(itemsStates) };
        }

        protected override void SendMajorUpdate(List<BackupAction> actions, List<Item> items)
        {
            SendUpdate(actions, items, "backupMajorUpdate", BuildMajorState);
        }

        protected override void SendMinorUpdate(List<BackupAction> actions, List<Item> items)
        {
            SendUpdate(actions, items, "backupMinorUpdate", BuildMinorState);
        }

        /// <summary>
        /// Null lists are turned into empty ones before filtering, so the builders never receive
        /// null. The message is serialized only when debug logging is on. Kafka is sent first, then
        /// the websocket; each send catches its own errors, so a failure in one does not stop the
        /// other.
        /// </summary>
        private void SendUpdate<T>(List<BackupAction> actions, List<Item> items,
            string eventName, Func<List<BackupAction>, List<Item>, T> stateBuilder) where T : IContentMessage
        {
            actions = actions ?? new List<BackupAction>();
            items = items ?? new List<Item>();
            //we are filtering desired action types
            actions = actions.Where(ActionMayBeImportantToUser).ToList();

            var updateMessage = stateBuilder(actions, items);
            if (_logger.IsDebugEnabled)
            {
                _logger.Debug("{message} {updateMessage}", "Sending backup update message", JsonConvert.SerializeObject(updateMessage, _jsonSettings));
            }
            SendKafkaMessage(eventName, updateMessage);
            SendWebsocketMessage(eventName, updateMessage);
        }

        /// <summary>
        /// StateChanged takes _locker again on the same thread, which a C# lock allows because it
        /// is reentrant. The trigger forces a major update covering all items after the new entries
        /// are added.
        /// </summary>
        public void ExtendState(IList<ExtendedBackupUpdatableProcessedInfo> stateAddedBackups)
        {
            lock (_locker)
            {
                DoExtendState(stateAddedBackups);

                StateChanged(new TriggerUpdateAction(UpdateType.SendAllItemsMajor));
            }
        }

        /// <summary>
        /// Updates the entry without taking _locker and without triggering an update message.
        /// </summary>
        public void UpdateStateByRemoteId(ExtendedBackupUpdatableProcessedInfo stateAddedBackups, long remoteId)
        {
            DoUpdateStateByRemoteId(stateAddedBackups, remoteId);
        }

        /// <summary>
        /// Null actions and drive-space checks are dropped from everything sent to users;
        /// subclasses can widen or narrow this.
        /// </summary>
        protected virtual bool ActionMayBeImportantToUser(BackupAction action)
        {
            if (action == null)
                return false;
            return action.Type.Name != BackupAction.ActionType.TypeName.CheckAvailableDriveSpace;
        }

        /// <summary>
        /// Returns the same list instance when it has elements, so callers share it rather than a
        /// copy.
        /// </summary>
        private IList<T> ListOrNull<T>(IList<T> list)
        {
            if (list == null || list.Count == 0)
                return null;
            else 
                return list;
        }

        private void SendKafkaMessage(string eventName, object message)
        {
            try
            {
                _kafkaSender.AddMessage(message, eventName);
            }
#pragma warning disable 168
            catch (Exception ex)
#pragma warning restore 168
            {
                // Send failures are only logged at warning level, with the event name and message,
                // and are never rethrown.
                _logger.Warn("{message} {ex} {eventName} {messageToSend}",
                    "error sending kafka message", ex, eventName, message);
            }
        }

        private void SendWebsocketMessage<T>(string eventName, T message) where T : IContentMessage
        {
            try
            {
                _dispatcher.DispatchNonBlocking(new WebSocketMessage<T>(eventName, message));
            }
#pragma warning disable 168
            catch (Exception ex)
#pragma warning restore 168
            {
                _logger.Warn("{message} {ex} {eventName} {messageToSend}",
                    "error sending websocket message", ex, eventName, message);
            }
        }

        /// <summary>
        /// Plain holder of the two API ids, letting subclasses supply a task identity without a
        /// full task object.
        /// </summary>
        protected class SimpleTaskIdentity : ITaskInformation
        {
            public string BackupTaskApiId { get; set; }
            public string BackupTaskOccurrenceApiId { get; set; }

            public SimpleTaskIdentity(string backupTaskApiId, string backupTaskOccurrenceApiId)
            {
                this.BackupTaskApiId = backupTaskApiId;
                this.BackupTaskOccurrenceApiId = backupTaskOccurrenceApiId;
            }
        }
    }
}
