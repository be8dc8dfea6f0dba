/*
 * Adapter that forwards remote file-system operations to delegates given at construction:
 * obtaining a handle, computing revision differences, deleting a remote file at a revision, and
 * reading a file hash. Code in the assembly calls the internal methods, so behaviour changes with
 * the delegates passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CoreStructure.FunctionalSubsystems.CachedFileSystem;
using GarraNia.Paths;

namespace Synchronization
{
	public class RemoteActionsStub
	{
		private readonly Func<IBardVisualRemotePath, IFileSystemHandle> _fileSystemHandleProvider;
		private readonly Func<IFileRevision[], IFileRevision[]> _fileRevisionDifferenceProvider;
		private readonly Action<IBardVisualRemotePath, long> _fileDeletionProvider;
        private readonly Func<IBardVisualRemotePath, string> _fileHashProvider;

		public RemoteActionsStub(
			Func<IBardVisualRemotePath, IFileSystemHandle> fileSystemHandleProvider,
			Func<IFileRevision[], IFileRevision[]> fileRevisionDifferenceProvider,
            Action<IBardVisualRemotePath, long> fileDeletionProvider,
            Func<IBardVisualRemotePath, string> fileHashProvider
			)
		{
			this._fileSystemHandleProvider = fileSystemHandleProvider;
			this._fileRevisionDifferenceProvider = fileRevisionDifferenceProvider;
			this._fileDeletionProvider = fileDeletionProvider;
		    this._fileHashProvider = fileHashProvider;
		}

		public RemoteActionsStub()
		{
		}

	    internal IFileSystemHandle ObtainFileSystemHandle( IBardVisualRemotePath remotePath)
		{
			return _fileSystemHandleProvider(remotePath);
		}

		internal IDictionary<long, FileRevision> GetRevisionDifferences(IDictionary<long, IFileRevision> currentRevisions)
		{
			// Passes only the dictionary's values, as an array, to the difference delegate. It
			// then re-keys the returned revisions by FileId and copies each into a FileRevision. A
			// returned revision with a null FileId fails on .Value, and two revisions sharing a
			// FileId make ToDictionary throw.
			return _fileRevisionDifferenceProvider((from pair in currentRevisions.Values
					select pair).ToArray()).ToDictionary(pair => pair.FileId.Value, pair =>
                            new FileRevision(pair.FileId, pair.Revision));
		}

		internal void DeleteRemotelly(IBardVisualRemotePath remotePath, long revision)
		{
			_fileDeletionProvider(remotePath, revision);
		}

        internal string GetFileHash(IBardVisualRemotePath remotePath)
        {
            return _fileHashProvider(remotePath);
        }
	}
}
