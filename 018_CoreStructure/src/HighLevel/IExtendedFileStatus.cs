/*
 * Exposes a file's synchronization status and whether it is being processed now.
 */
namespace CoreStructure.HighLevel
{
	public interface IExtendedFileStatus
	{
		FileSynchronizationStatus SynchronizationStatus { get; }

		bool IsBeingProcessed { get; }
	}
}
