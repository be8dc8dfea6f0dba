/*
 * Takes a reporting snapshot of one transfer task: the file name from its local path, plus the
 * status. Size, progress and bitrate are filled in only when the status is Sending and otherwise
 * stay null. A failure while reading Size is caught and leaves Size null, so it never stops the
 * snapshot.
 */
using System;
using GarraNia.Paths;

namespace CoreStructure.TransferTasksManagement
{
    [Serializable]
    public class ElementState
    {
        public ElementState(ITransferTask iTransferTask, TaskStatus status)
        {
            // Throws if LocalPath is not a IBardPath.
            Name = iTransferTask.LocalPath.GetFileName();

            if (status == TaskStatus.Sending)
            {
                TrySetSize(iTransferTask);
                
                Progress = iTransferTask.Progress;
                Bitrate = iTransferTask.Bitrate;
            }
            Status = status;
        }

        private void TrySetSize(ITransferTask iTransferTask)
        {
            try
            {
                Size = iTransferTask.Size;
            }
            catch (Exception)
            {
                // Any exception from Size is swallowed here, leaving Size null.
                Size = null;
            }
        }

        public string Name { get; set; }
        public long? Size { get; set; }
        public float? Progress { get; set; }
        public float? Bitrate { get; set; }
        public TaskStatus Status { get; set; }
    }
}
