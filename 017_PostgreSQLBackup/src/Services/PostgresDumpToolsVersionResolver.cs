using System;
using System.Security.Authentication;
using System.Threading.Tasks;
using ApiControllers.Requests;
using CoreStructure;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.HighLevelLogic.TasksHelpers;
using CoreStructure.PostgreSQLBackup;
using CoreStructure.PostgreSQLBackup.Exceptions;
using NLog;
using SynchDb;
using SynchDb.DomainReposities.DatabaseBackup;

namespace PostgreSQLBackup.Services
{
    /// <summary>
    /// Determines the PostgreSQL server version a multi-db backup task will run against:
    /// it loads the task, resolves the credentials of its server endpoint, then asks the
    /// server itself for its version. A missing task is reported as a
    /// <c>MultiDbTaskNotFoundException</c>; an unreachable or unauthenticated server yields
    /// <c>null</c>.
    /// </summary>
    public class PostgresDumpToolsVersionResolver : IPostgresDumpToolsVersionResolver
    {
        private readonly IMultiDbTaskReadonlyRepository _readonlyRepo;
        private readonly IDbOptionsProvider _dbOptionsProvider;
        private readonly ITaskMapper _taskMapper;
        private readonly IPostgresInfoProvider _postgresInfoProvider;
        private readonly ILogger _logger;

        public PostgresDumpToolsVersionResolver(
            IMultiDbTaskReadonlyRepository readonlyRepo,
            IDbOptionsProvider dbOptionsProvider,
            ITaskMapper taskMapper,
            IPostgresInfoProvider postgresInfoProvider,
            ILogger logger)
        {
            _readonlyRepo = readonlyRepo;
            _dbOptionsProvider = dbOptionsProvider;
            _taskMapper = taskMapper;
            _postgresInfoProvider = postgresInfoProvider;
            _logger = logger;
        }

        /// <summary>
        /// Returns the server's version, or null when the server can't be reached or rejects the
        /// login. A missing task, or a task without a Postgres endpoint, throws instead.
        /// </summary>
        public async Task<Version> TryResolveTargetServerVersion(Guid taskId, System.Threading.CancellationToken cancellationToken)
        {
            var task = await _readonlyRepo.GetTask(_dbOptionsProvider.CreateOptions(), taskId, cancellationToken);

            // The task carrying the server endpoint must exist before it can be used to look
            // up the server's credentials and, from there, its installed version.
            if (task == null || task.ServerInfoPostgres == null)
            {
                throw new MultiDbTaskNotFoundException(taskId);
            }

            // Only the DBMS type is set here; the task id passed with it is what selects the
            // credentials.
            var taskDerivedRequest = new DatabaseListRequest
            {
                Type = DbmsType.Postgres
            };
            // The credential lookup sits outside the try, so its failures propagate instead of
            // becoming null.
            var credentials = await _taskMapper.GetCredentialFromDbTaskId(taskId, taskDerivedRequest);

            try
            {
                var serverVersion = await _postgresInfoProvider.GetServerVersion(
                    credentials.Server.Address,
                    credentials.Server.Port,
                    credentials.Authentication.Login,
                    credentials.Authentication.Password,
                    cancellationToken);

                _logger.Info("{message} {taskId} {serverVersion}",
                    "Resolved PostgreSQL target server version", taskId, serverVersion);
                return serverVersion;
            }
            catch (Exception ex) when (ex is PostgresServerConnectionException ||
                                       ex is InvalidCredentialException)
            {
                // An unreachable or unauthenticated server must not abort the backup run.
                _logger.Warn(ex, "{message} {taskId}",
                    "Could not reach the PostgreSQL server to resolve its version; falling back to the newest local install",
                    taskId);
                // Null tells the caller no server version is known. Any other exception from the
                // probe still propagates.
                return null;
            }
        }
    }
}
