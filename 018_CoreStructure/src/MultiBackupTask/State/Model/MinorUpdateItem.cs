/*
 * Copies an item's id, index and current progress and status snapshot for a minor update.
 */
using System;

namespace CoreStructure.MultiBackupTask.State.Model
{
    public class MinorUpdateItem
    {
        public Guid Id { get; private set; }
        public int Index { get; private set; }
        public ItemMajorState State;

        public MinorUpdateItem(Item item)
        {
            Id = item.ProcessItemId;
            Index = item.Index;
            State = item.State;
        }
    }
}
