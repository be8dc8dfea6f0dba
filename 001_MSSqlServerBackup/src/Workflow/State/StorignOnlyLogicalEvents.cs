/*
 * Wrapper over another history storage that drops TechnicalReason records with a completed task
 * and passes every other record to the inner storage.
 */
using System.Threading.Tasks;

namespace MSSqlServerBackup.Workflow.State
{
	public class StorignOnlyLogicalEvents : IDatabaseBackupHistoryStorage
	{
		private readonly IDatabaseBackupHistoryStorage _inner;

		public StorignOnlyLogicalEvents(IDatabaseBackupHistoryStorage inner)
		{
			_inner = inner;
		}

		public Task Store(DatabaseBackupProcessInformation information)
		{
			if (information.InformationType != InformationType.TechnicalReason)
			{
				return _inner.Store(information);
			}

			return Task.CompletedTask;
		}
	}
}
