/*
 * Event data for removals. The base carries an item id, and the version subclass adds a version id
 * while passing its file id to the base. Handlers that expect the base type therefore also receive
 * version removals.
 */
using System;

namespace CoreStructure.RemoteCommunication.Actions.Remove
{
    /// <summary>
    /// Occurs when a file has been removed from
    /// the remote system.
    /// </summary>
    public class ItemRemovedSuccessfullyEventArgs : EventArgs
    {
        private long _itemId;

        public ItemRemovedSuccessfullyEventArgs(long itemId)
        {
            _itemId = itemId;
        }

        public long ItemId { get { return _itemId; } }
    }

    public class FileVersionRemovedSuccessfullyEventArgs : ItemRemovedSuccessfullyEventArgs
    {
        long _versionId;

        public long VersionId { get { return _versionId; } }

        /// <summary>
        /// fileId becomes ItemId through the base constructor; there is no separate FileId
        /// property.
        /// </summary>
        public FileVersionRemovedSuccessfullyEventArgs(long fileId, long versionId)
            : base(fileId)
        {
            _versionId = versionId;
        }
    }
}
