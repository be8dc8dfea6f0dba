/*
 * Receives item updates and marks the tracked work finished, returning a Status.
 */
using ApiControllers;

namespace CoreStructure.MultiBackupTask.State
{
	public interface IStateChanged<in T>
	{
		void StateChanged(T item);
		Status SetStatusFinished();
	}
}
