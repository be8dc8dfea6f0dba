using CoreStructure.HighLevel.Exceptions;
using GarraNia.Paths;
using HighLevel.SynchronizationDatabaseWrapper;
using Xunit;

namespace Tests.Managers
{
    /// <summary>The path locks that transfers and user operations take on the backup tree.</summary>
    public class PathLocksTests
    {
        /// <summary>
        /// A folder under the full remote prefix; its parent and sibling "music" serve as other
        /// branches.
        /// </summary>
        private static readonly IBardVisualRemotePath Photos = IBardVisualRemotePath.Wrap(IBardVisualRemotePath.FullPrefix + "?udir/photos");

        [Fact]
        public void ATransferLocksItsWholeBranch_UntilItEnds_AndLeavesOtherBranchesFree()
        {
            var handles = new SynchronizationDatabaseHandlesManager(null, new UserContextDouble());

            using (var upload = handles.AcquireUploadTransferLock(Photos))
            {
                Assert.NotNull(upload);
                // While the upload holds the branch, a transfer lock below it or above it returns
                // null. An operation lock on the subtree throws instead.
                Assert.Null(handles.AcquireDownloadTransferLock(Photos.Combine("2020").Combine("beach.jpg")));
                Assert.Null(handles.AcquireUploadTransferLock(Photos.GetParent()));
                Assert.Throws<SynchronizationSubtreeIsLockedException>(() => handles.AcquireSubtreeOperationLock(Photos.Combine("2020")));
                // A sibling branch of the same parent stays free.
                using (var elsewhere = handles.AcquireDownloadTransferLock(Photos.GetParent().Combine("music")))
                    Assert.NotNull(elsewhere);
            }

            // Disposing the upload lock releases the branch.
            using (var afterwards = handles.AcquireDownloadTransferLock(Photos.Combine("2020").Combine("beach.jpg")))
                Assert.NotNull(afterwards);
        }
    }
}
