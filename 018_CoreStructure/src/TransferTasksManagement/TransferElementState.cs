/*
 * Pairs an element's Guid, fixed at construction, with two ElementState snapshots that only code
 * in the same assembly can assign.
 */
using System;

namespace CoreStructure.TransferTasksManagement
{
    [Serializable]
    public class TransferElementState
    {
        public TransferElementState(Guid guid)
        {
            Guid = guid;
        }
        
        public Guid Guid { get; private set; }
        public ElementState MyState { get; internal set; }
        public ElementState InternalElementState { get; internal set; }
    }
}
