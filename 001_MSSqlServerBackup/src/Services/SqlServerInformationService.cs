/*
 * Answers queries about SQL Server: the list of servers and, for one server, its databases, each
 * flagged by whether a backup task already targets it. GetDatabases validates the request first.
 * It then fetches names through the provider using either Windows or SQL credentials. Finally it
 * checks each name against the backup manager's tasks while holding a read lock from the shared
 * lock manager, unless locking is disabled.
 */
using CoreStructure.MultiDatabaseBackup;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ApiControllers;
using ApiControllers.Requests;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;
using CoreStructure.HighLevelLogic;
using CoreStructure.MSSqlServerBackup;
using CoreStructure.MultiDatabaseBacup;
using IServerInformationProvider = CoreStructure.MultiDatabaseBackup.IServerInformationProvider;
using NLog;
using IServiceLevelLockManager = CoreStructure.MultiDatabaseBackup.IServiceLevelLockManager;

namespace MSSqlServerBackup.Services
{
	public class SqlServerInformationService : CoreStructure.MSSqlServerBackup.ISqlServerInformationService
	{
		private readonly IServerInformationProvider _databaseNamesInformationProvider;
		private readonly IDatabaseBackupManager _backupManager;
		private readonly ISQLServerInfo _serverInfo;
		private readonly ILogger _logger;
		private readonly IServiceLevelLockManager _lockManager;

		public SqlServerInformationService(
			IServerInformationProvider databaseNamesInformationProvider,
			IDatabaseBackupManager backupManager,
			ISQLServerInfo serverInfo,
			ILogger logger,
			IServiceLevelLockManager lockManager)
		{
			_databaseNamesInformationProvider = databaseNamesInformationProvider;
			_backupManager = backupManager;
			_serverInfo = serverInfo;
			_logger = logger;
			_lockManager = lockManager;
		}

		public IList<string> GetServerNames()
		{
			// The bool returned by LoadSMO is ignored; server listing goes ahead either way.
			_serverInfo.LoadSMO();
			return _databaseNamesInformationProvider.GetServers().ToList();
		}

		public async Task<SqlServerInformation> GetDatabases(DatabaseListRequest requestParams, bool disableLocking = false)
		{
			requestParams.Validate();

			List<string> databaseNames;
			// Any authentication type other than WindowsNT or SqlServer is logged and rejected
			// with ArgumentOutOfRangeException before any lock is taken.
			switch (requestParams.Authentication.Type)
			{
				case AuthenticationType.WindowsNT:
					databaseNames = await _databaseNamesInformationProvider.GetDatabaseNames(requestParams.Server.Name);
					break;
				case AuthenticationType.SqlServer:
					databaseNames = await _databaseNamesInformationProvider.GetDatabaseNames(requestParams.Server.Name, requestParams.Authentication.Login, requestParams.Authentication.Password);
					break;
				default:
					_logger.Error("{message} {request}", "Unknown authentication type", requestParams);
					throw new System.ArgumentOutOfRangeException("Type");
			}

			_logger.Info("{message} {databaseNames} {requestParams}", "fetched database names", databaseNames, requestParams);
			// The same flag guards both entering and leaving the lock, and the finally block
			// releases it even if building the result throws.
			if (!disableLocking)
			{
				_lockManager.EnterReadLock();
			}
			try
			{
				// ToList inside the try makes every BackupForDatabaseExists call run while the
				// lock is held; a lazy sequence would be evaluated after release.
				return new SqlServerInformation
				{
					Databases = databaseNames.Select(name => new DatabaseInfo
					{
						Name = name,
						HasBackupTask = BackupForDatabaseExists(name, requestParams.Server.Name),
					}).ToList(),
				};
			}
			finally
			{
				if (!disableLocking)
				{
					_lockManager.ExitReadLock();
				}
			}
		}

		private bool BackupForDatabaseExists(string databaseName, string serverName)
		{
			// Strings are compared exactly, so "host" and "HOST" are different servers; the task
			// list is fetched once per database name.
			return _backupManager.GetBackupTasks().Where(x => x.Server == serverName).Any(x => x.DatabaseName == databaseName);
		}
	}
}
