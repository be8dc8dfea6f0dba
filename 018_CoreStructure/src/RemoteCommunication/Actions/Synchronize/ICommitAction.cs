/*
 * Commit step in two-way sync that is also an upload action. It exposes the current and previous
 * parent revision, the new and temporary local paths, and the Conflicted and ConflictResolved
 * events.
 */
using System;
using GarraNia.Paths;
using CoreStructure.RemoteCommunication.Actions.Upload;
using CoreStructure.RemoteCommunication.Rsync;

namespace CoreStructure.RemoteCommunication.Actions.Synchronize
{
	public interface ICommitAction : ITwoWaySynchronizationAction, IUploadRemoteAction
	{
		long ParentRevision { get; }

		long PreviousParentRevision { get; }

		IBardLocalPath NewPath { get; }

		IBardLocalPath TmpPath { get;  }

		event EventHandler Conflicted;

		event EventHandler ConflictResolved;
	}
}
