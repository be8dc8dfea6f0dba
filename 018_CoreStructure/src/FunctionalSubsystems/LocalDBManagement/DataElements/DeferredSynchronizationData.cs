/*
 * Holds a deferred synchronization entry: a database id and the remote path of the watched root.
 * The path is fixed at construction, while the id can be set later.
 */
using GarraNia.Paths;

namespace CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements
{
    public class DeferredSynchronizationData
    {
        private IBardVisualRemotePath _remotePath;
        private long _id;

        /// <param name="id">Identifier with in database</param>
        /// <param name="remotePath">Path to the root (watched) directory</param>
        public DeferredSynchronizationData(long id, IBardVisualRemotePath remotePath)
            : this(remotePath)
        {
            // The chained constructor stores the path first, and then the id is set.
            _id = id;
        }

        /// <summary>
        /// The id stays 0 until the property is set, for example once the entry has been saved.
        /// </summary>
        public DeferredSynchronizationData(IBardVisualRemotePath remotePath)
        {
            _remotePath = remotePath;
        }

        public long Id { get => _id; set => _id = value; }
        public IBardVisualRemotePath RemotePath => _remotePath;
    }
}
