/*
 * Tracks network issues and sent files for each multi-task Guid against a limit that can be set
 * per backup, and raises the CancelBackup event.
 */
using System;

namespace CoreStructure.NetworkBackupErrorLimiter
{
	public interface INetworkBackupErrorLimiter
	{
		void NotifyNetworkIssue(Guid multiTaskApiId);
		void NotifyFileHasBeenSent(Guid multiTaskApiId);
		void Remove(Guid? multiTaskApiId);
		event EventHandler<CancelBackupEventArgs> CancelBackup;
		/// <summary>
		/// When numberOfFilesToUpload is omitted it is null.
		/// </summary>
		void SetErrorsLimitForBackup(Guid multiTaskApiId, int? numberOfFilesToUpload = null);
	}
}
