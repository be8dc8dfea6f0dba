using System;
using System.Collections.Generic;
using System.Linq;
using CoreStructure.FunctionalSubsystems.CachedFileSystem;
using GarraNia.Paths;

namespace Synchronization
{
	public class RemoteActionsStub
	{
		private readonly Func<CymeVelVisualRemotePath, IFileSystemHandle> _fileSystemHandleProvider;
		private readonly Func<IFileRevision[], IFileRevision[]> _fileRevisionDifferenceProvider;
		private readonly Action<CymeVelVisualRemotePath, long> _fileDeletionProvider;
        private readonly Func<CymeVelVisualRemotePath, string> _fileHashProvider;

		public RemoteActionsStub(
			Func<CymeVelVisualRemotePath, IFileSystemHandle> fileSystemHandleProvider,
			Func<IFileRevision[], IFileRevision[]> fileRevisionDifferenceProvider,
            Action<CymeVelVisualRemotePath, long> fileDeletionProvider,
            Func<CymeVelVisualRemotePath, string> fileHashProvider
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

	    internal IFileSystemHandle ObtainFileSystemHandle( CymeVelVisualRemotePath remotePath)
		{
			return _fileSystemHandleProvider(remotePath);
		}

		internal IDictionary<long, FileRevision> GetRevisionDifferences(IDictionary<long, IFileRevision> currentRevisions)
		{
			return _fileRevisionDifferenceProvider((from pair in currentRevisions.Values
					select pair).ToArray()).ToDictionary(pair => pair.FileId.Value, pair =>
                            new FileRevision(pair.FileId, pair.Revision));
		}

		internal void DeleteRemotelly(CymeVelVisualRemotePath remotePath, long revision)
		{
			_fileDeletionProvider(remotePath, revision);
		}

        internal string GetFileHash(CymeVelVisualRemotePath remotePath)
        {
            return _fileHashProvider(remotePath);
        }
	}
}
