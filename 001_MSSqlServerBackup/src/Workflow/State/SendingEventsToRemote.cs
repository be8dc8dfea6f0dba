/*
 * History storage that wraps each record in a one-item list for the activity sender, which sends
 * it to the backend or keeps it locally; passing CancellationToken.None means the send cannot be
 * cancelled.
 */
using Activities;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace MSSqlServerBackup.Workflow.State
{
	public class SendingEventsToRemote : IDatabaseBackupHistoryStorage
	{
		private readonly IActivitySender<DatabaseBackupProcessInformation> _sender;

		public SendingEventsToRemote(IActivitySender<DatabaseBackupProcessInformation> sender)
		{
			_sender = sender;
		}

		public async Task Store(DatabaseBackupProcessInformation information)
		{
			await _sender.SendToBackendOrStoreLocallyForFutureSend(new List<DatabaseBackupProcessInformation>{information}, CancellationToken.None);
		}
	}
}
