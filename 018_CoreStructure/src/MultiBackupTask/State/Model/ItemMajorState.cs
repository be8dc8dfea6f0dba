/*
 * Pairs an item's progress with its status as one snapshot; the values are fixed at construction.
 */
using ApiControllers;
using System;

namespace CoreStructure.MultiBackupTask.State.Model
{
    public class ItemMajorState
    {
        public Progress Progress { get; }
        public Status Status { get; }

        public ItemMajorState(Progress progress, Status status)
        {
            Progress = progress;
            Status = status;
        }
    }
}
