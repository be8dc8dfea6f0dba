/*
 * Stores one key and value in an item's ExtraData when processed, overwriting any earlier value
 * under the same key. Processing adds no action and leaves the action counter unchanged.
 */
using System;
using System.Collections.Generic;

namespace CoreStructure.MultiBackupTask.State.Model.TransferInfo
{
    public class AddInformation : ITransferInfo, IHasGetSetId<Guid>
    {
        public const string UploadedFileName = "uploadedFileName";
        private readonly string _key;
        private readonly string _value;

        public Guid Id { get; set; }

        public AddInformation(Guid itemId, string key, string value)
        {
            Id = itemId;
            _key = key;
            _value = value;
        }

        public IItemsActionsInformation Process(IDictionary<Guid, ExtendedBackupUpdatableProcessedInfo> stateStorage, ActionsList actions, int actionCounter)
        {
            // The indexer throws KeyNotFoundException when no item is stored under Id.
            var item = stateStorage[Id];
            item.ExtraData[_key] = _value;

            // Returns the counter unchanged with no update type set, so this info never triggers a
            // state update by itself.
            return new ProcessStateElements(actionCounter);
        }
    }
}
