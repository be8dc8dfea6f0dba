using System;
using System.ComponentModel.DataAnnotations;

#nullable disable

namespace SynchDb.Models
{
    /// <summary>
    /// Local artifacts that correspond to a file cataloged in the result of a transfer group.
    /// </summary>
    public class WorkingCopies
    {
        /// <summary>
        /// Key of the local working copy
        /// </summary>
        public long Id { get; set; }
        /// <summary>
        /// GUID used to identify the copy to other hosts and transfers
        /// </summary>
        public byte[] CopyGuid { get; set; }
        /// <summary>
        /// Hash calculated of the contents of the artifact
        /// </summary>
        public byte[] CopyHashsum { get; set; }
        /// <summary>
        /// The original path the copy was created from
        /// </summary>
        public string OriginalPath { get; set; }
        /// <summary>
        /// Key of the snapshot the copy is included in
        /// </summary>
        public byte[] UnderlyingSnapshot { get; set; }
        /// <summary>
        /// Creation time of the copy
        /// </summary>
        public DateTime CreationTime { get; set; }
        /// <summary>
        /// GUID of the transfer that produced the working copy
        /// </summary>
        public byte[] TransferGroup { get; set; }
    }
}
