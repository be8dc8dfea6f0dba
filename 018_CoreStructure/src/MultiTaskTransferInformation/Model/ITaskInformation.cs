/*
 * Holds the API ids of a backup task and its occurrence as strings.
 */
namespace CoreStructure.MultiTaskTransferInformation.Model
{
	public interface ITaskInformation
	{
		string BackupTaskApiId { get; set; }
		string BackupTaskOccurrenceApiId { get; set; }

	}
}
