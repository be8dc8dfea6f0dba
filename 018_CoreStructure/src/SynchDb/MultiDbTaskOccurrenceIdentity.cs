/*
 * Identifies one occurrence of a multi-database backup task by its local id, its task Guid and its
 * occurrence Guid.
 */
namespace SynchDb {
    public class MultiDbTaskOccurrenceIdentity {
        public long MultiDbBackupTaskOccurrenceLocalId { get; set; }

        private System.Guid _occurrenceApiId;

        private System.Guid _taskApiId;

        public System.Guid MultiDbBackupTaskOccurrenceApiId
        {
            get => _occurrenceApiId;
            set => _occurrenceApiId = value;
        }

        public System.Guid BackupTaskGuid
        {
            get => _taskApiId;
            set => _taskApiId = value;
        }

        public MultiDbTaskOccurrenceIdentity(long localId, System.Guid backupTaskGuid, System.Guid occurrenceID) {
            MultiDbBackupTaskOccurrenceLocalId = localId;
            this._taskApiId = backupTaskGuid;
            this._occurrenceApiId = occurrenceID;
        }

        /// <summary>
        /// Two identities are equal only when all three ids match; a null or an object of another
        /// type gives false.
        /// </summary>
        public override bool Equals(object obj) {
            var incommimg = obj as MultiDbTaskOccurrenceIdentity;

            if (incommimg == null) {
                return false;
            }

            return this.MultiDbBackupTaskOccurrenceApiId == incommimg.MultiDbBackupTaskOccurrenceApiId &&
                   this.BackupTaskGuid == incommimg.BackupTaskGuid &&
                   this.MultiDbBackupTaskOccurrenceLocalId == incommimg.MultiDbBackupTaskOccurrenceLocalId;
        }


        /// <summary>
        /// Hashes on the occurrence Guid alone, which equal identities share, so the hash agrees
        /// with Equals. Changing that Guid while the object is a key in a hash set or dictionary
        /// breaks lookups.
        /// </summary>
        public override int GetHashCode() {
            return this.MultiDbBackupTaskOccurrenceApiId.GetHashCode();
        }
    }
}
