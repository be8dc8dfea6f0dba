/*
 * Checks two lookups: ObservedRootCollection resolving a path to the innermost observed root that
 * contains it, and FileBackupTransferGroupProvider releasing a group's preparing handle when the
 * group is removed.
 */
using System;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.HighLevel.BGSynchronizationManagement.Enums;
using CoreStructure.TransferTasksManagement;
using BaseStructures;
using GarraNia.Paths;
using GarraNia.Paths.LocalPaths;
using Synchronization.ObserversCommon;
using Synchronization.ObserversCommon.Interfaces;
using Synchronization.ObserversCommon.SynchronizationRequests;
using Synchronization.Providers;
using Xunit;

namespace Tests.Sync
{
    public class SynchronizationTests
    {
        /// <summary>
        /// Minimal observed root in which only LocalPath carries data. The other members return
        /// null or do nothing, and Update reports true.
        /// </summary>
        private class Root : IObservedRoot
        {
            public Root(string path) => LocalPath = new MountedLocalPath(path);
            public IBardLocalPath LocalPath { get; set; }
            public ISynchronizationRoot RootNode => null;
            public IFileFilter FileFilter => null;
            public IElementsCache ElementsCache => null;
            public SynchronizationType SynchronizationType => SynchronizationType.OneWay;
            public IQuickFSTree GlobalChangesTree => null;
            public void AddSynchronizationRequest(ISynchronizationRequest request) { }
            public void RemoveSynchronizationRequest(ISynchronizationRequest request) { }
            public bool Update() => true;
        }

        [Fact]
        public void APath_BelongsToItsNearestObservedRoot()
        {
            var outer = new Root("/data");
            var inner = new Root("/data/docs");
            var roots = new ObservedRootCollection<Root>();
            // Roots go straight into the Values dictionary, keyed by their own paths.
            roots.Values.Add(outer.LocalPath, outer);
            roots.Values.Add(inner.LocalPath, inner);

            // Traced: /data/docs/a/b.txt lies under both roots and resolves to the deeper
            // /data/docs, and a root's own path maps to that root. /data/c.txt matches only /data,
            // and /other has no root, giving null.
            Assert.Same(inner, roots.GetRootForPath(new MountedLocalPath("/data/docs/a/b.txt")));
            Assert.Same(inner, roots.GetRootForPath(new MountedLocalPath("/data/docs")));
            Assert.Same(outer, roots.GetRootForPath(new MountedLocalPath("/data/c.txt")));
            Assert.Null(roots.GetRootForPath(new MountedLocalPath("/other/c.txt")));
        }

        /// <summary>
        /// Handle that counts how often it is released.
        /// </summary>
        private class Handle : ITransferGroupPreparingHandle
        {
            public int Released;
            public void ReleaseHandle() => Released++;
        }

        [Fact]
        public void RemovingARootsTransferGroup_ReleasesItsPreparingHandle()
        {
            var provider = new FileBackupTransferGroupProvider();
            var handle = new Handle();
            // Group 5 is registered with only its preparing handle set.
            provider.RegisterTransferGroup(5, new TransferGroupWithHandle { TransferGroupPreparingHandle = handle });
            Assert.Same(handle, provider.GetTransferGroup(5).TransferGroupPreparingHandle);

            // The second removal of the same id must not release the handle again and must not
            // throw.
            provider.RemoveTransferGroup(5);
            provider.RemoveTransferGroup(5);

            Assert.Equal(1, handle.Released);
            Assert.Null(provider.GetTransferGroup(5));
        }
    }
}
