/*
 * Immutable event data carrying an item id and a file name. Both are set only in the constructor
 * and exposed through read-only properties.
 */
using System;

namespace CoreStructure.RemoteCommunication.Actions.Modify
{
    public class FileNameChangedSuccessfullyEventArgs : EventArgs
    {
        private long _itemId;
        private string _fileName;

        public long ItemId { get { return _itemId; } }
        public string FileName { get { return _fileName; } }

        public FileNameChangedSuccessfullyEventArgs(long itemId, string fileName)
        {
            _itemId = itemId;
            _fileName = fileName;
        }
    }
}
