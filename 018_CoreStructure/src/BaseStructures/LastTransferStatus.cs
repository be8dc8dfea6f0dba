using System;

namespace BaseStructures
{
    /// <summary>
    /// Flags, so values combine; Synchronized is 0 and means no flag is set.
    /// </summary>
    [Serializable]
    [Flags]
    public enum LastTransferStatus
    {
        Synchronized = 0,
        /// <summary>
        /// For example, ModifiedLocally | ModifiedRemotelly equals 17.
        /// </summary>
        ModifiedLocally = 1 << 0,
        DeletedLocally = 1 << 1,
        DeletedRemotelly = 1 << 2,
        CreatedRemotelly = 1 << 3,
        ModifiedRemotelly = 1 << 4,
        CreatedLocally = 1 << 5
    }
}
