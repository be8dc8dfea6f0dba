/*
 * Counts network failures per multi task and raises CancelBackup when a task uses up its
 * allowance. SetErrorsLimitForBackup stores a starting limit. The first NotifyNetworkIssue starts
 * a countdown from that limit, or from 100 when none was set, and each later issue lowers it.
 * NotifyFileHasBeenSent restores the countdown to the limit, and Remove forgets the task. Both
 * dictionaries are read and written only under _lock. When the configuration flag is true, the two
 * notify methods do nothing.
 */
using CoreStructure.Configuration;
using CoreStructure.NetworkBackupErrorLimiter;
using NLog;
using System;
using System.Collections.Generic;

namespace CoreStructure.NetworkBackupErrorLimiter
{
	public class NetworkBackupErrorLimiter : INetworkBackupErrorLimiter
	{
		/// <summary>
		/// Caps how many files count toward a limit and sets the spacing of repeat cancels. It is
		/// at least 2; for example, 8 processors give 4.
		/// </summary>
		private static readonly int MAX_BACKUP_SENDINGS = Math.Max(2, Environment.ProcessorCount / 2);
		private const int DEFAULT_ERRORS_LIMIT = 100;
		private const int ERRORS_LIMIT_FACTOR = 15;

		public event EventHandler<CancelBackupEventArgs> CancelBackup;

		readonly ProfileConfiguration _profileConfiguration;
		readonly ILogger _logger;
		readonly object _lock = new object();
		/// <summary>
		/// Starting allowance per task, written by SetErrorsLimitForBackup.
		/// </summary>
		readonly Dictionary<Guid, int> errorsLimitForBackups = new Dictionary<Guid, int>();
		/// <summary>
		/// Remaining allowance per task. A task appears here only after its first network issue.
		/// </summary>
		readonly Dictionary<Guid, int> runningBackupsWithErrors = new Dictionary<Guid, int>();

		public NetworkBackupErrorLimiter(ProfileConfiguration profileConfiguration, ILogger logger)
		{
			_profileConfiguration = profileConfiguration;
			_logger = logger;
		}

		/// <summary>
		/// Handlers run synchronously on the caller's thread while _lock is still held.
		/// </summary>
		private void OnCancelBackup(Guid multiTaskApiId)
		{
			_logger.Info("{message}{multiTaskApiId}{disableNetworkBackupErrorsLimit}", "Canceling backup - errors limit", multiTaskApiId, _profileConfiguration?.DisableNetworkBackupErrorsLimit);
			CancelBackup?.Invoke(this, new CancelBackupEventArgs(multiTaskApiId, TaskControlAction.NetworkCancel));
		}

		public void NotifyFileHasBeenSent(Guid multiTaskApiId)
		{
			try
			{
				if (CheckIfNetworkBackupErrorsLimitIsDisable()) return;
				lock (_lock)
				{
					// Only tasks that already had a network issue are reset; a success before any
					// failure leaves nothing to track.
					if (runningBackupsWithErrors.TryGetValue(multiTaskApiId, out _))
					{
						SetErrorsLimitToBaseValue(multiTaskApiId);
					}
				}
			}
			catch (Exception e)
			{
				_logger.Error(e, "{message}{multiTaskApiId}", "Error while notifying about file upload", multiTaskApiId);
			}
		}

		private void SetErrorsLimitToBaseValue(Guid multiTaskApiId)
		{
			// Falls back to 100 when no limit was stored, and skips the write and log when the
			// count already equals the base.
			int baseValue = errorsLimitForBackups.TryGetValue(multiTaskApiId, out var limitBase) ? limitBase : DEFAULT_ERRORS_LIMIT;
			if (runningBackupsWithErrors[multiTaskApiId] == baseValue) return;

			_logger.Info("{message}{multiTaskApiId}{oldLimit}{newLimit}", 
				"Set errors limit - file has been sent", 
				multiTaskApiId, runningBackupsWithErrors[multiTaskApiId], baseValue);
			runningBackupsWithErrors[multiTaskApiId] = baseValue;
		}

		private bool CheckIfNetworkBackupErrorsLimitIsDisable()
		{
			// Null counts as enabled; only an explicit true turns the limiter off.
			return _profileConfiguration.DisableNetworkBackupErrorsLimit.HasValue && _profileConfiguration.DisableNetworkBackupErrorsLimit.Value;
		}

		public void NotifyNetworkIssue(Guid multiTaskApiId)
		{
			try
			{
				if (CheckIfNetworkBackupErrorsLimitIsDisable()) return;
				lock (_lock)
				{
					if (runningBackupsWithErrors.TryGetValue(multiTaskApiId, out _))
					{
						runningBackupsWithErrors[multiTaskApiId]--;
						// Cancels when the count reaches 0, then again after every further
						// MAX_BACKUP_SENDINGS + 1 issues. With a value of 4 that means at 0, -5,
						// -10, because a negative multiple has remainder 0.
						if (runningBackupsWithErrors[multiTaskApiId] <= 0 &&
							runningBackupsWithErrors[multiTaskApiId] % (MAX_BACKUP_SENDINGS + 1) == 0)
							OnCancelBackup(multiTaskApiId);
					}
					else
					{
						// On a task's first issue, the count starts from its limit and this issue
						// is counted immediately. A limit of 60 leaves 59, so the 60th issue
						// reaches 0.
						runningBackupsWithErrors[multiTaskApiId] = errorsLimitForBackups
							.TryGetValue(multiTaskApiId, out var limitBase) ? limitBase : DEFAULT_ERRORS_LIMIT;
						runningBackupsWithErrors[multiTaskApiId]--;
					}

					_logger.Info("{message}{multiTaskApiId}{limit}", "Set errors limit - network issue", multiTaskApiId, runningBackupsWithErrors[multiTaskApiId]);
				}
			}
			catch (Exception e)
			{
				_logger.Error(e, "{message}{multiTaskApiId}", "Error while notifying about network issue", multiTaskApiId);
			}
		}

		/// <summary>
		/// A null id is only logged. Otherwise both the countdown and the stored limit are dropped,
		/// whether or not the task had either.
		/// </summary>
		public void Remove(Guid? multiTaskApiId)
		{
			if (!multiTaskApiId.HasValue)
			{
				_logger.Warn("{message}", "Multi task api id has no value");
				return;
			}

			try
			{
				lock (_lock)
				{
					var hasBeenRemoved = runningBackupsWithErrors.Remove(multiTaskApiId.Value);
					errorsLimitForBackups.Remove(multiTaskApiId.Value);
					_logger.Info("{message}{multiTaskApiId}{hasBeenRemoved}", 
						"Removing running backup", multiTaskApiId.Value, hasBeenRemoved);
				}
			}
			catch (Exception e)
			{
				_logger.Error(e, "{message}{multiTaskApiId}", "Error while removing multi task from limiter", multiTaskApiId.Value);
			}
		}
		
		public void SetErrorsLimitForBackup(Guid multiTaskApiId, int? numberOfFilesToUpload)
		{
			try
			{
				lock (_lock)
				{
					// When n > 0 the limit is 15 × min(n, MAX_BACKUP_SENDINGS); for example, 10
					// files with 4 gives 60. Null, zero or negative gives 15. A countdown that is
					// already running only picks up the new value at its next reset.
					errorsLimitForBackups[multiTaskApiId] = numberOfFilesToUpload > 0
						? ERRORS_LIMIT_FACTOR * Math.Min(numberOfFilesToUpload.Value, MAX_BACKUP_SENDINGS)
						: ERRORS_LIMIT_FACTOR;
					
					_logger.Info("{message}{multiTaskApiId}{numberOfFilesToUpload}{errorsLimit}",
						"Setting errors limit for backup", multiTaskApiId,
						numberOfFilesToUpload, errorsLimitForBackups[multiTaskApiId]);
				}
			}
			catch (Exception e)
			{
				_logger.Error(e, "{message}{multiTaskApiId}{numberOfFilesToUpload}", "Error while setting errors limit for backup", multiTaskApiId, numberOfFilesToUpload);
			}
		}
	}
}
