/*
 * Presents a remote directory as a tree that is walked lazily, with one remote path per node.
 * Children opens a file-system handle only when enumerated and yields subdirectories first, then
 * files, each as a new node. Every new node shares the same actions stub and Extra value. A node
 * that is not a directory has no children.
 */
using System.Collections.Generic;
using CoreStructure.FunctionalSubsystems.CachedFileSystem;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using GarraNia.Paths;

namespace Synchronization.PassiveObservers
{
    internal class RemoteFSTree : QuickFSTreeBase
    {
        private readonly IBardVisualRemotePath _path;
        private readonly RemoteActionsStub _remoteActionsStub;

        public RemoteFSTree(RemoteActionsStub remoteActionsStub, IBardVisualRemotePath remotePath, object extra = null)
        {
            _remoteActionsStub = remoteActionsStub;
            _path = remotePath;
            Extra = extra;
        }

        public sealed override object Extra { get; set; }

        public override string Name
        {
            get { return _path.GetFileName(); }
        }

        public override IEnumerable<IQuickFSTree> Children
        {
            get
            {
                // The using block sits inside the iterator, so the handle is disposed when
                // enumeration finishes or is abandoned. Each enumeration of Children opens a fresh
                // handle.
                using (var handle = _remoteActionsStub.ObtainFileSystemHandle(_path))
                {
                    if (!(handle.GetElement() is IDirectory))
                    {
                        yield break;
                    }
                    var dir = handle.GetContents(RefreshOptimization.None);

                    foreach (var node in dir.Subdirectories)
                    {
                        yield return CreateTree(node);
                    }
                    foreach (var node in dir.Files)
                    {
                        yield return CreateTree(node);
                    }
                }
            }
        }

        private IQuickFSTree CreateTree(IFileSystemElement elem)
        {
            // A child's path is this node's path combined with the element's name.
            return new RemoteFSTree(_remoteActionsStub, _path.Combine(elem.Name), Extra);
        }

        /// <summary>
        /// rootDir is ignored; the remote path's FullPath is returned unchanged.
        /// </summary>
        public override string GetFullPath(string rootDir = null)
        {
            return _path.FullPath;
        }
    }
}
