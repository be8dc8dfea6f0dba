using System.ComponentModel.DataAnnotations;

#nullable disable

namespace SynchDb.Models
{
    /// <summary>
    /// Stores the source transfer of a local snapshot
    /// </summary>
    public class SnapshotUsages
    {
        /// <summary>
        /// Key of the usage of the local snapshot
        /// </summary>
        public long Id { get; set; }
        /// <summary>
        /// Key of the local snapshot
        /// </summary>
        public long SnapshotId { get; set; }
        /// <summary>
        /// GUID of the transfer group
        /// </summary>
        public byte[] TransferGroupGuid { get; set; }

        /// <summary>
        /// Key of the local snapshot
        /// </summary>
        public virtual Snapshots Snapshot { get; set; }
    }
}
