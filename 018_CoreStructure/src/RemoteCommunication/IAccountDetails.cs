/*
 * A settable record of an account's limits and features: quotas for sharing, synchronization,
 * backup, sub-accounts and FTP, plus which notification channels the account may use. The nullable
 * members allow a value to be absent. The notification and FTP members are non-nullable, so they
 * always hold a value.
 */
namespace CoreStructure.RemoteCommunication
{
	public interface IAccountDetails
	{
		bool? SharingPasswordAvailable { get; set; }
		bool? CompanyLogoAvailable { get; set; }
		long? SharingLinksLeft { get; set; }
		long? NetworkBackupTasks { get; set; }
		long? MaxFileSize { get; set; }
		long? SynchronizationTasksLimit { get; set; }
		bool? UserGroupsAvailable { get; set; }
		long? DbBackupTasksLeft { get; set; }
		long? SynchronizationTasksLeft { get; set; }
		long? SharingLinksLimit { get; set; }
		long? SubAccountsLeft { get; set; }
		long? SubAccountsLimit { get; set; }
		bool? SharingExpirationDateAvailable { get; set; }
        long? DbBackupTasksLimit { get; set; }

		bool CanNotifyBySms { get; set; }
		bool CanNotifyByEmail { get; set; }
		bool CanNotifyPartner { get; set; }

		bool CanNotifyDailyBySms { get; set; }

		bool CanNotifyDailyByEmail { get; set; }

		bool FtpSharingAllowed { get; set; }

		long FtpUsersLimit { get; set; }
		long FtpSharesLimit { get; set; }
	}
}
