/*
 * Contract for one asynchronous schedule migration step that takes no input except a cancellation
 * token for stopping it.
 */
using System.Collections.Immutable;
using System.Threading.Tasks;
using CoreStructure.TaskScheduler;
using Schedules.Enums;
using NLog;
using CoreStructure.HighLevelLogic.Settings;
using CoreStructure.HighLevelLogic.TasksHelpers;
using CoreStructure.PostgreSQLBackup.Helpers;

namespace CoreStructure.HighLevelLogic.Schedules
{
	public interface IScheduleMigrator
	{
		Task Migrate(System.Threading.CancellationToken cancellationToken);
	}
}
