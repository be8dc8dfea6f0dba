using System.Collections.Immutable;
using System.Threading.Tasks;
using CoreStructure.TaskScheduler;
using Schedules.Enums;
using CoreStructure.FunctionalSubsystems.IBardFS.ReadWrite;
using CoreStructure.FunctionalSubsystems.IBardFS.Location;
using CoreStructure.SYNCHDB;
using NLog;
using CoreStructure.FunctionalSubsystems.IBardFS.Triggers;
using CoreStructure.HighLevelLogic.Settings;
using CoreStructure.HighLevelLogic.TasksHelpers;
using CoreStructure.MSSqlServerBackup.Helpers;
using CoreStructure.NetworkMonitoring;
using CoreStructure.SqlRepository;
using CoreStructure.PostgreSQLBackup.Helpers;

namespace CoreStructure.HighLevelLogic.Schedules
{
	/// <summary>
	/// Moves stored schedules into the current scheduling model.
	/// </summary>
	public interface IScheduleMigrator
	{
		/// <summary>
		/// The token allows a long migration to stop between steps.
		/// </summary>
		Task Migrate(System.Threading.CancellationToken cancellationToken);
	}
}
