/*
 * Tracks one backed-up item, a database by default, during a multi-backup run and turns it into an
 * Item for state reports. Outside code updates the byte counters, Outcome and Status. ToItem then
 * combines the stored Status, the transfer Outcome and any extra ItemOutcomes into the reported
 * status. The one-argument constructor builds an item that is already completed with an error.
 */
using ApiControllers;
using CoreStructure.MultiBackupTask.State;
using CoreStructure.MultiBackupTask.State.Model;
using CoreStructure.MultiBackupTask.State.Model.TransferInfo;
using CoreStructure.TransferTasksManagement;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace CoreStructure
{
    public class ExtendedBackupUpdatableProcessedInfo : IUpdatableProcessedItemState<MultiBackupTask.State.Model.TransferInfo.ITransferInfo, long>, IToItem
    {
        /// <summary>
        /// Serialized as "name"; RemoteBackupId and ExtraData are kept out of JSON.
        /// </summary>
        [JsonProperty("name")]
        public readonly string DatabaseName;
        [JsonIgnore]
        public readonly long RemoteBackupId;
        readonly private bool _seenInItems;
        [JsonIgnore]
        public Dictionary<string, string> ExtraData = new Dictionary<string, string>();

        /// <summary>
        /// Starts pending, and while it stays pending ToItem reports it unchanged, whatever Outcome
        /// holds.
        /// </summary>
        public Status Status = Status.PendingStatus();
        /// <summary>
        /// Extra outcomes merged with the transfer outcome when the completed status is worked out.
        /// </summary>
        public List<Status.StatusOutcome> ItemOutcomes = new List<Status.StatusOutcome>();

        /// <summary>
        /// New for each instance and sent as the Item's ProcessItemId.
        /// </summary>
        public Guid StateItemId { get; set; } = Guid.NewGuid();

        public ExtendedBackupUpdatableProcessedInfo(long remoteBackupId, string databaseName, int index, bool seenInItems = true, Item.ItemType itemType = Item.ItemType.Database)
        {
            DatabaseName = databaseName;
            RemoteBackupId = remoteBackupId;
            // BusinessId starts equal to the remote backup id and becomes the Item's string id.
            BusinessId = remoteBackupId;
            Outcome = TransferGroupOutcome.None;
            Index = index;
            ItemType = itemType;

            _seenInItems = seenInItems;
        }
        /// <summary>
        /// Builds an item with no database name that already reports completion with an error:
        /// Outcome is Error and ItemOutcomes holds one Error.
        /// </summary>
        public ExtendedBackupUpdatableProcessedInfo(long remoteBackupId)
        {
            RemoteBackupId = remoteBackupId;
            BusinessId = remoteBackupId;
            Outcome = TransferGroupOutcome.Error;
            Index = 0;
            ItemType = Item.ItemType.Database;
            Status = Status.CompletedStatus(Status.StatusOutcome.Error);
            ItemOutcomes.Add(Status.StatusOutcome.Error);
            _seenInItems = true;
        }
        public Item.ItemType ItemType { get; set; }
        public int Index { get; set; }

        public long TotalBytesB { get; set; }

        public long SentBytesB { get; set; }

        public TransferGroupOutcome Outcome { get; set; }

        public long BusinessId { get; set; }
        public bool SeenInItems => _seenInItems;

        public Item ToItem()
        {
            return new Item(BusinessId.ToString())
            {
                ProcessItemId = StateItemId,
                Name = DatabaseName,
                Progress = new Progress
                {
                    Max = TotalBytesB,
                    Value = SentBytesB,
                    Unit = Progress.ProgressUnit.Byte
                },
                Status = CalculateStatus(),
                Type = ItemType,
                Index = Index
            };
        }

        private Status CalculateStatus()
        {
            // Pending takes precedence, so a finished transfer still shows as pending until Status
            // is changed.
            if (Status.Type == Status.StatusType.Pending)
                return Status;

            if (Outcome != TransferGroupOutcome.None)
            {
                Status.StatusOutcome resultOutcome;
                switch (Outcome)
                {
                    case TransferGroupOutcome.Success:
                        resultOutcome = Status.StatusOutcome.Success;
                        break;
                    case TransferGroupOutcome.Warning:
                        resultOutcome = Status.StatusOutcome.Warning;
                        break;
                    case TransferGroupOutcome.Error:
                        resultOutcome = Status.StatusOutcome.Error;
                        break;
                    // Outcome values not listed above count as success.
                    default:
                        resultOutcome = Status.StatusOutcome.Success;
                        break;
                }
                List<Status.StatusOutcome> status = new List<Status.StatusOutcome>()
                {
                    resultOutcome
                };
                status.AddRange(ItemOutcomes);
                // Example: Outcome Warning with ItemOutcomes [Error] passes [Warning, Error]; the
                // error-only constructor passes [Error, Error].
                var singleStatus = Status.CalculateSingleStatus(status);
                return Status.CompletedStatus(singleStatus);
            }
            else
            {
                // An item that is neither pending nor has a transfer outcome is reported as in
                // progress.
                return Status.ActiveStatus();
            }
        }
    }
}
