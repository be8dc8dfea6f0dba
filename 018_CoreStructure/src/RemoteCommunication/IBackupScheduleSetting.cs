/*
 * Pairs a numeric schedule id, a long, with a schedule name.
 */
namespace CoreStructure.RemoteCommunication
{
	public interface IBackupScheduleSetting
	{
		long ScheduleId { get; set; }
		string ScheduleName { get; set; }
	}
}
