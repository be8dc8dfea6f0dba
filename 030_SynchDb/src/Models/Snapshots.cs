using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

#nullable disable

namespace SynchDb.Models
{
    /// <summary>
    /// Stores the local snapshots created by transfers
    /// </summary>
    public class Snapshots
    {
        /// <summary>
        /// Starts with an empty set, so SnapshotUsages is not null after construction and usages
        /// can be added right away.
        /// </summary>
        public Snapshots()
        {
            SnapshotUsages = new HashSet<SnapshotUsages>();
        }

        /// <summary>
        /// Key of the local snapshot
        /// </summary>
        public long Id { get; set; }
        /// <summary>
        /// GUID used to identify the snapshot structure
        /// </summary>
        public byte[] SnapshotGuid { get; set; }
        /// <summary>
        /// Date of creation of the snapshot
        /// </summary>
        public DateTime CreationTime { get; set; }

        /// <summary>
        /// A list of all artifacts associated with this snapshot
        /// </summary>
        public virtual ICollection<SnapshotUsages> SnapshotUsages { get; set; }

        /// <summary>
        /// Updates the database entry with newly available data
        /// </summary>
        /// <param name="snapshotData">Data containing latest information on the snapshot</param>
        public void Update(SnapshotData snapshotData)
        {
            // Stored in Guid.ToByteArray order, which differs from the text form in the first
            // three groups. Read it back with new Guid(byte[]), not by parsing the hex.
            this.SnapshotGuid = snapshotData.SnapshotGuid.ToByteArray();
            this.CreationTime = snapshotData.CreationTime;
        }
    }
}
