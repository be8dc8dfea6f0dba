/*
 * Two schedule shapes: BackupScheduleSetting is read back by GetSchedules with a numeric id, while
 * UpdatedBackupScheduleSetting is sent by UpdateBackupSchedule with a string sid.
 */
using Newtonsoft.Json;

namespace Communication.SpringApi.Responses
{
	public class BackupScheduleSetting
	{
		[JsonProperty("scheduleId")]
		public long ScheduleId { get; set; }

		[JsonProperty("scheduleName")]
		public string ScheduleName { get; set; }
	}
	public class UpdatedBackupScheduleSetting
	{
		[JsonProperty("scheduleName")]
		public string ScheduleName { get; set; }

		[JsonProperty("scheduleSid")]
		public string ScheduleSid { get; set; }
	}
}
