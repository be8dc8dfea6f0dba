/*
 * Four reasons a backup can be cancelled, valued 0 to 3.
 */
namespace CoreStructure.NetworkBackupErrorLimiter
{
	public enum CancelBackupReason
	{
		UserCancelled,
		NetworkErrorsLimit,
		PingTimeout,
		RepeatBackup
	}
}
