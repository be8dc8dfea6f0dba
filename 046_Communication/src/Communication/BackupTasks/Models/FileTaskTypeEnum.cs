/*
 * Two file-task kinds with default numbering: LocalFile is 0 and NetworkLocation is 1.
 */
namespace Communication.BackupTasks.Models
{
	public enum FileTaskTypeEnum
	{
		LocalFile,
		NetworkLocation
	}
}
