/*
 * Answers questions about database servers for the backup feature: which SQL Server instances
 * exist, which databases a server holds, and whether SMO loads. GetDatabases first fetches
 * database names from the provider that matches the request's authentication type. Then, under the
 * service-level read lock unless locking is disabled, it reads from the task repository which of
 * those databases already have a backup task, and it marks system databases. A locked-database
 * SQLite error becomes SynchDatabaseIsLockedException, and an SMO load failure becomes
 * SMONotFoundException.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Threading.Tasks;
using ApiControllers.Requests;
using CoreStructure;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;
using CoreStructure.HighLevelLogic.Settings;
using CoreStructure.MSSqlServerBackup;
using CoreStructure.MultiDatabaseBackup;
using CoreStructure.MultiDatabaseBackup.Models;
using CoreStructure.PostgreSQLBackup;
using MSSqlServerBackup.Constants;
using MSSqlServerBackup.Exceptions;
using MSSqlServerBackup.MSSqlServerDbFacade.Interfaces;
using MSSqlServerBackup.Workflow.Services.Impl;
using NLog;
using SynchDb.DomainReposities.DatabaseBackup;

namespace MSSqlServerBackup.Services
{
    public class ServerInformationService: IServerInformationService
    {
        private readonly IServerInformationProvider _sqlServerInformationProvider;
        private readonly IPostgresInfoProvider _postgresServerInformationProvider;
        private readonly ISQLServerInfo _serverInfo;
        private readonly ILogger _logger;
        private readonly IServiceLevelLockManager _lockManager;
        private readonly IDbOptionsProvider _dbOptionsProvider;
        private readonly IMultiDbTaskReadonlyRepository _databaseRepoRO;
        private readonly IMSSQLServerProvider _mSSQLServerProvider;

        public ServerInformationService(IServerInformationProvider sqlServerInformationProvider, IPostgresInfoProvider postgresServerInformationProvider, ISQLServerInfo serverInfo, ILogger logger,
            IServiceLevelLockManager lockManager, [Unity.Dependency("OneContextNoTransaction")] IDbOptionsProvider dbOptionsProvider,
            IMultiDbTaskReadonlyRepository databaseRepoRO, IMSSQLServerProvider mSSQLServerProvider)
        {
            _postgresServerInformationProvider = postgresServerInformationProvider;
            _sqlServerInformationProvider = sqlServerInformationProvider;
            _serverInfo = serverInfo;
            _logger = logger;
            _lockManager = lockManager;
            _dbOptionsProvider = dbOptionsProvider;
            _databaseRepoRO = databaseRepoRO;
            _mSSQLServerProvider = mSSQLServerProvider;
        }

        public IList<string> GetServerNames(bool forceFetch = false)
        {
            // forceFetch is passed through to the provider, and the result is copied into a new
            // list.
            return _mSSQLServerProvider.GetMSSQLServers(forceFetch).ToList();
        }

        public async Task<ServerInformation> GetDatabases(DatabaseListRequest requestParams, bool disableLocking = false, Guid? taskId = null)
        {
            // Validation and the name fetch happen before the read lock is taken, so a slow or
            // failing server connection never holds the lock.
            requestParams.Validate();
            var databaseNames = await GetDbNamesForServerAndAuthentication(requestParams);
            _logger.Info("{message} {databaseNames} {requestParams}", "Fetched database names", databaseNames, requestParams);

            if (!disableLocking)
            {
                _lockManager.EnterReadLock();
            }

            try
            {
                var dbAccessOptions = _dbOptionsProvider.CreateOptions();
                // The server and the optional taskId go to the repository; each returned name
                // marks a database as already having a backup task.
                var lockedDbNames = await _databaseRepoRO.GetDatabasesBackedUpForServer(dbAccessOptions, requestParams.Server, taskId);
                var systemDatabaseNames = DatabaseConstants.SqlServerSystemDatabases;
                // Produces one DatabaseInfo per distinct name. For example, with names {master,
                // Sales}, where Sales is among lockedDbNames and master is in the system list,
                // master gets HasBackupTask false and IsSystemDatabase true on SQL Server, and
                // Sales gets HasBackupTask true. On any other DBMS type IsSystemDatabase is false.
                return new ServerInformation
                {
                    Databases = databaseNames.Select(name => new DatabaseInfo
                    {
                        Name = name,
                        HasBackupTask = lockedDbNames.Contains(name),
                        IsSystemDatabase = systemDatabaseNames.Contains(name) && (requestParams.Server.DbmsType == DbmsType.SqlServer)
                    }).ToList()
                };
            }
            catch (SQLiteException e)
            {
                // Only the locked-database case is translated. Other SQLite errors are rethrown
                // unchanged, and because they are already caught here, they do not reach the
                // general handler below.
                if (SQLiteExceptionChecker.IsDatabaseLockedError(e))
                {
                    throw new SynchDatabaseIsLockedException();
                }

                throw;
            }
            catch (Exception e)
            {
                // Other failures are logged together with the fetched names before being rethrown.
                _logger.Error(e, "{databaseNames}", databaseNames.ToArray());
                throw;
            }
            finally
            {
                // The exit uses the same condition as the entry, so the lock is released exactly
                // when it was taken, including when an exception is thrown.
                if (!disableLocking)
                {
                    _lockManager.ExitReadLock();
                }
            }
        }

        private async Task<HashSet<string>> GetDbNamesForServerAndAuthentication(DatabaseListRequest requestParams)
        {
            List<string> databaseNames;
            try
            {
                // Windows authentication sends only the server name, and SQL Server authentication
                // adds the login and password. Postgres connects by address and port instead of
                // the name, with no cancellation.
                switch (requestParams.Authentication.Type)
                {
                    case AuthenticationType.SqlServer:
                        databaseNames = await _sqlServerInformationProvider.GetDatabaseNames(requestParams.Server.Name,
                            requestParams.Authentication.Login, requestParams.Authentication.Password);
                        break;
                    case AuthenticationType.WindowsNT:
                        databaseNames = await _sqlServerInformationProvider.GetDatabaseNames(requestParams.Server.Name);
                        break;
                    case AuthenticationType.Postgres:
                        databaseNames = await _postgresServerInformationProvider.GetDatabaseNames(requestParams.Server.Address, requestParams.Server.Port, requestParams.Authentication.Login, requestParams.Authentication.Password, System.Threading.CancellationToken.None);
                        break;
                    default:
                        _logger.Error("{message} {request}", "Unknown authentication type", requestParams);
                        // An unknown type is logged here, then logged again by the catch below
                        // before it propagates.
                        throw new ArgumentOutOfRangeException("Type");
                }
            }
            catch (Exception e)
            {
                // Null-conditional access keeps this logging call from throwing when the request,
                // server or authentication is null.
                _logger.Error(e, "{message} {server name} {authentication}", "Error while getting db names for server", requestParams?.Server?.Name, requestParams?.Authentication?.Type);
                throw;
            }

            // The set drops duplicate names; its default comparer is case-sensitive, so Sales and
            // sales stay separate.
            return new HashSet<string>(databaseNames);
        }

        public void CheckSmo()
        {
            try
            {
                _serverInfo.LoadSMO();
            }
            catch (Exception e)
            {
                _logger.Error(e, "{message}", "Load SMO error");
                // Any load failure, whatever its type, is reported as SMONotFoundException after
                // the original exception is logged.
                throw new SMONotFoundException();
            }
        }
    }
}
