/*
 * Mutable description of a remote database backup task: ids, a backup limit, database, server and
 * computer names, a creation time held as a string, and a notification flag.
 */
namespace CoreStructure.RemoteCommunication
{
    public interface IRemoteDatabaseBackupTask
    {
        long DBId { get; set; }
		long ComputerScheduleId { get; set; }
		int MaxBackups { get; set; }
		string DatabaseName { get; set; }
		string ServerName { get; set; }
		string ComputerName { get; set; }
		string BackupCreationTime { get; set; }
		bool IsAnyNotificationEnabled { get; set; }
    }
}
