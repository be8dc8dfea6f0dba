/*
 * Marks the stored item with a given remote backup id as failed, records an Error item outcome and
 * reports it as an item major update. Id is filled in from the matched item rather than given up
 * front.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CoreStructure.MultiBackupTask.State.Model.TransferInfo
{
    public class DatabaseBackupTrasnferInfoFromRemoteId : ITransferInfo, IHasGetSetId<Guid>
    {
        public const string UploadedFileName = "uploadedFileName";

        private readonly long _remoteId;

        public Guid Id { get; set; }

        public DatabaseBackupTrasnferInfoFromRemoteId(long remoteId)
        {
            _remoteId = remoteId;
        }

        public IItemsActionsInformation Process(IDictionary<Guid, ExtendedBackupUpdatableProcessedInfo> stateStorage, ActionsList actions, int actionCounter)
        {
            // Single throws InvalidOperationException when no stored item, or more than one, has
            // this remote id.
            var item = stateStorage.Single(x => x.Value.RemoteBackupId == _remoteId);
            item.Value.Outcome = TransferTasksManagement.TransferGroupOutcome.Error;
            item.Value.ItemOutcomes.Add(ApiControllers.Status.StatusOutcome.Error);
            // Id is set only after the lookup, so it is unknown before Process runs.
            Id = item.Value.StateItemId;

            // Adds no action and leaves the counter unchanged; only the item is sent for a major
            // update.
            return new ProcessStateElements(actionCounter) {UpdateType = UpdateType.ItemMajor, InfoToMajor = new List<ExtendedBackupUpdatableProcessedInfo>() { item.Value } };
        }
    }
}
