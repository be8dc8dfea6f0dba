/*
 * Serializable pair of a nullable file id and a nullable revision, both set only by the
 * constructor.
 */
using Synchronization.Interfaces;

namespace Synchronization.ObserversCommon.Observers
{
    [System.Serializable]
    public class FileRevision : IFileRevision
    {
        public long? FileId { get; private set; }
        public long? Revision { get; private set; }

        public FileRevision(long? fileId, long? revision)
        {
            this.FileId = fileId;
            this.Revision = revision;
        }
    }
}
