/*
 * Identifies a schedule by a string, unlike IBackupScheduleSetting's numeric id.
 */
namespace CoreStructure.RemoteCommunication
{
	public interface IUpdatedBackupScheduleSetting
	{
		string ScheduleSid { get; set; }
		string ScheduleName { get; set; }
	}
}
