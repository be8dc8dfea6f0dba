/*
 * Where a task stands with the queue: before add, added, rejected or left.
 */
namespace CoreStructure.TransferTasksManagement
{
	public enum QueueStatus
	{
		BeforeAdd,
		Added,
		Rejected,
		Left
	}
}
