/*
 * Checks the locks that SynchronizationDatabaseHandlesManager hands out on remote paths, all
 * derived from one "photos" path. A transfer lock returns null when a related path is held, so the
 * caller is not blocked. A subtree operation lock throws SynchronizationSubtreeIsLockedException
 * in the same situation. A walker lock makes an upload from another thread wait until the walker
 * is disposed, but not an upload on the walker's own thread. Each test builds its own manager, so
 * no lock carries over between tests.
 */
using System.Threading.Tasks;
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
        /// Children come from Combine and the parent from GetParent, so each test path is a
        /// descendant, the parent, or the sibling "music".
        /// </summary>
        private static readonly IBardVisualRemotePath Photos = IBardVisualRemotePath.Wrap(IBardVisualRemotePath.FullPrefix + "?udir/photos");

        [Fact]
        public void ATransferLocksItsWholeBranch_UntilItEnds_AndLeavesOtherBranchesFree()
        {
            var handles = new SynchronizationDatabaseHandlesManager(null, new UserContextDouble());

            using (var upload = handles.AcquireUploadTransferLock(Photos))
            {
                Assert.NotNull(upload);
                // A descendant and an ancestor of the held branch are both refused with null
                // rather than by waiting.
                Assert.Null(handles.AcquireDownloadTransferLock(Photos.Combine("2020").Combine("beach.jpg")));
                Assert.Null(handles.AcquireUploadTransferLock(Photos.GetParent()));
                // A user operation on a descendant throws instead of returning null.
                Assert.Throws<SynchronizationSubtreeIsLockedException>(() => handles.AcquireSubtreeOperationLock(Photos.Combine("2020")));
                using (var elsewhere = handles.AcquireDownloadTransferLock(Photos.GetParent().Combine("music")))
                    Assert.NotNull(elsewhere);
            }

            // Disposing the upload lock frees the whole branch again.
            using (var afterwards = handles.AcquireDownloadTransferLock(Photos.Combine("2020").Combine("beach.jpg")))
                Assert.NotNull(afterwards);
        }

        [Fact]
        public void AnUploadWaitsForARelatedWalkerOfAnotherThread_ButNotForOneOfItsOwnThread()
        {
            var handles = new SynchronizationDatabaseHandlesManager(null, new UserContextDouble());

            var walker = handles.AcquireSynchronizationWalkerElementLock(Photos);
            var upload = Task.Run(() => handles.AcquireUploadTransferLock(Photos.Combine("2020")));
            // The upload runs on a pool thread and is still blocked after 300 ms. Disposing the
            // walker lets it complete within 5 s, and its lock is then released.
            Assert.False(upload.Wait(300));
            walker.Dispose();
            Assert.True(upload.Wait(5000));
            upload.Result.Dispose();

            // Here the same thread holds both locks. If the upload waited on its own walker, the 5
            // s wait would time out and the assertion would fail.
            var ownThread = Task.Run(() =>
            {
                using (handles.AcquireSynchronizationWalkerElementLock(Photos))
                using (var own = handles.AcquireUploadTransferLock(Photos.Combine("2020")))
                    return own != null;
            });
            Assert.True(ownThread.Wait(5000) && ownThread.Result);
        }

        [Fact]
        public void AWalkerIsRefusedOnThePathAUserOperationHolds()
        {
            var handles = new SynchronizationDatabaseHandlesManager(null, new UserContextDouble());

            using (handles.AcquireSubtreeOperationLock(Photos))
                Assert.Null(Task.Run(() => handles.AcquireSynchronizationWalkerElementLock(Photos)).Result);
        }
    }
}
