using System;

namespace CoreStructure.TransferTasksManagement
{
    /// <summary>
    /// Status of the transfer task.
    /// </summary>
    [Serializable]
	public enum TaskStatus
    {
        /// <summary>
        /// Stages a task passes through before and while sending.
        /// </summary>
        Waiting,
        ComputingSize,
        WaitingForStream,
        Sending
    }
}
