/*
 * Disposable handle on one node of the cached file system, addressed by an internal path and a
 * remote path. Reads of the node, a named child or the directory contents have overloads that take
 * a RefreshOptimization, and GetContents can also take a refresh condition time. Refresh returns a
 * bool, while RefreshAsync returns a WaitHandle to wait on. OnFileAdded, OnFileDeleted and
 * InvalidateFolderChildren let callers report changes to the cache.
 */
using System;
using System.Threading;
using GarraNia.Paths;

namespace CoreStructure.FunctionalSubsystems.CachedFileSystem
{
    public interface IFileSystemHandle : IDisposable
    {
        InternalPath InternalPath { get; }
        IBardVisualRemotePath RemotePath { get; }
        IBardVisualRemotePath GetRemotePath();
        InternalPath GetInternalPath();
        IFileSystemElement GetChildIfExists(string elementName);
        IFileSystemElement GetChildIfExists(string elementName, RefreshOptimization optimization);
        IDirectory GetContents();
        IDirectory GetContents(RefreshOptimization optimization);
        IDirectory GetContents(RefreshOptimization optimization, DateTime? refreshCondition);
        IFileSystemElement GetElement();
        IFileSystemElement GetElement(RefreshOptimization optimization);
        bool Refresh(RefreshOptimization optimization);
        WaitHandle RefreshAsync(RefreshOptimization optimization);
        void Accept(IFileSystemElementVisitor visitor);
        void OnFileAdded(string name);
        void OnFileDeleted(string name);
        void InvalidateFolderChildren(IBardVisualRemotePath path);
    }
}
