/*
 * Runs cleanup passes over backup tasks, either in a loop from Init or once from CleanupNow. Init
 * keeps going until the given token or the logged-in user's token is cancelled, logs each failed
 * pass as a warning and waits Interval between passes. CleanupNow runs one pass with a fresh
 * CleanupReport and returns it, letting exceptions reach the caller. Both paths go through
 * RunJobExclusively, so passes never overlap. Private helpers fetch backend task ids, compute
 * local-minus-remote sets and delete multi-database tasks by mapping their guids to local ids.
 */
using Communication.BackupTasks;
using CoreStructure;
using CoreStructure.ApiContracts.ApiResponses;
using CoreStructure.MultiDatabaseBackup;
using NLog;
using SynchDb.DomainReposities.DatabaseBackup;
using SynchDb.DomainReposities.FileBackup;
using SynchDb.Models;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using CoreStructure.HighLevelLogic;
using Unity;
using Helpers;

namespace HighLevel.CleanupServices
{
    /// <summary>
    /// Names the group of tasks a failure came from, so a report can be queried per group.
    /// </summary>
    public enum CleanupFailureScope { DatabaseTasks, FileTasks }

    /// <summary>
    /// Immutable pair of the scope being cleaned and the exception raised there.
    /// </summary>
    public class CleanupFailure
    {
        public readonly CleanupFailureScope Scope;
        public readonly Exception Exception;

        public CleanupFailure(CleanupFailureScope scope, Exception exception)
        {
            Scope = scope;
            Exception = exception;
        }
    }

    /// <summary>
    /// Keeps failures in the order they were added; an empty report means none was recorded, and
    /// the list has no locking of its own.
    /// </summary>
    public class CleanupReport
    {
        private readonly List<CleanupFailure> _failures = new List<CleanupFailure>();
        public IReadOnlyList<CleanupFailure> Failures => _failures;
        public bool HasFailures => _failures.Count > 0;

        public void AddFailure(CleanupFailureScope scope, Exception exception)
        {
            _failures.Add(new CleanupFailure(scope, exception));
        }

        /// <summary>
        /// True when at least one failure has the given scope; always false on an empty report.
        /// </summary>
        public bool HasFailuresIn(CleanupFailureScope scope)
        {
            return _failures.Any(failure => failure.Scope == scope);
        }
    }

    /// <summary>
    /// Carries the wait that Init inserts between passes.
    /// </summary>
    public class BackupTaskCleanerOptions
    {
        public readonly TimeSpan Interval;

        public BackupTaskCleanerOptions(TimeSpan interval) => Interval = interval;
    }

    public interface IBackupTaskCleaner
    {
        Task Init(CancellationToken cancellationToken);
        Task<CleanupReport> CleanupNow(CancellationToken cancellationToken);
    }

    public partial class BackupTaskCleaner : IBackupTaskCleaner
    {
        private readonly IBackupTasksClient _client;
        private readonly IBackupIdConverter _idConverter;
        private readonly IMultiDbTaskGuidMapper _guidMapper;
        private readonly IFileBackupIdMapper _fileBackupIdMapper;
        private readonly IBackupsManager _fileBackupsManager;
        private readonly ILogger _logger;
        /// <summary>
        /// Taken from the options at construction; with TimeSpan.Zero, Task.Delay completes at once
        /// and Init starts passes back to back.
        /// </summary>
        private readonly TimeSpan Interval;
        private readonly IDbOptionsProvider _dbOptionsProvider;
        private readonly IMultiDbTaskReadonlyRepository _readonlyMultiDbTaskRepo;
        private readonly IDatabaseBackupRepository _databaseBackupRepository;
        private readonly ILoggedUserContext _loggedUserContext;
        private readonly IMultiFileTaskRepository _multiFileTaskRepository;
        private readonly IMultiDbTaskRepository _multiDbTaskRepo;
        private readonly AppVersion _appVersionProvider;
        /// <summary>
        /// A count of one lets a single pass run at a time, so the periodic loop and a CleanupNow
        /// call queue behind each other.
        /// </summary>
        private readonly SemaphoreSlim _jobLock = new SemaphoreSlim(1, 1);

        public BackupTaskCleaner(IBackupTasksClient backupTasksClient, IBackupIdConverter idConverter,
            IMultiDbTaskGuidMapper guidMapper, IBackupsManager fileBackupsManager, ILogger logger,
            IFileBackupIdMapper fileBackupIdMapper, [Dependency("NewEachTimeNoTransaction")] IDbOptionsProvider dbOptionsProvider,
            BackupTaskCleanerOptions backupTaskCleanerOptions,
            IMultiDbTaskReadonlyRepository readonlyMultiDbTaskRepo,
            IMultiDbTaskRepository multiDbTaskRepo,
            IDatabaseBackupRepository databaseBackupRepository,
            IMultiFileTaskRepository multiFileTaskRepository,
            ILoggedUserContext loggedUserContext,
            AppVersion appVersionProvider)
        {
            _client = backupTasksClient;
            _idConverter = idConverter;
            _guidMapper = guidMapper;
            _fileBackupsManager = fileBackupsManager;
            _logger = logger;
            _fileBackupIdMapper = fileBackupIdMapper;
            _dbOptionsProvider = dbOptionsProvider;
            Interval = backupTaskCleanerOptions.Interval;
            _readonlyMultiDbTaskRepo = readonlyMultiDbTaskRepo;
            _databaseBackupRepository = databaseBackupRepository;
            _multiFileTaskRepository = multiFileTaskRepository;
            _multiDbTaskRepo = multiDbTaskRepo;
            _loggedUserContext = loggedUserContext;
            _appVersionProvider = appVersionProvider;
        }

        /// <summary>
        /// The tokens are checked only before each pass; Task.Delay receives no token, so a
        /// cancellation is noticed only after the current wait ends.
        /// </summary>
        public async Task Init(CancellationToken cancellationToken)
        {
            while (!cancellationToken.IsCancellationRequested && !_loggedUserContext.UserAuthToken.Token.IsCancellationRequested)
            {
                try
                {
                    // Background passes get no report. A cancelled WaitAsync throws
                    // OperationCanceledException, which the catch below also logs before the loop
                    // re-checks the tokens.
                    await RunJobExclusively(cancellationToken, null);
                }
                catch (Exception e)
                {
                    _logger.Warn(e, "{message}", "Backup tasks cleanup - error");
                }

                await Task.Delay(Interval);
            }
        }

        /// <summary>
        /// The report is returned only if the pass finishes; any exception from the lock wait or
        /// the pass propagates instead.
        /// </summary>
        public async Task<CleanupReport> CleanupNow(CancellationToken cancellationToken)
        {
            var report = new CleanupReport();
            await RunJobExclusively(cancellationToken, report);
            return report;
        }

        private async Task RunJobExclusively(CancellationToken cancellationToken, CleanupReport report)
        {
            // The wait sits outside the try because a cancelled wait never took the lock, and
            // releasing it anyway would raise SemaphoreSlim's count above its maximum of one.
            await _jobLock.WaitAsync(cancellationToken);
            try
            {
                await DoJob(cancellationToken, report);
            }
            finally
            {
                _jobLock.Release();
            }
        }

        private async Task<GroupedBackupIds> GetTaskIdsFromBackend(CancellationToken cancellationToken)
        {
            var allTasks = await _client.GetBackupTasksIds(cancellationToken, _appVersionProvider.Version);
            // Ids containing the substring "databases" are dropped before grouping; for example,
            // ["a", "x-databases-1"] leaves ["a"].
            allTasks = allTasks.Where(x => !x.Contains("databases")).Select(x => x).ToList();
            return _idConverter.GetGroupedBackupIds(allTasks);
        }

        /// <summary>
        /// Each guid is mapped to its local id and deleted on its own, with new options from the
        /// provider for every delete; an exception stops the loop and leaves the remaining ids
        /// untouched, and an empty list logs nothing and deletes nothing.
        /// </summary>
        private async Task CleanMultiDbTasks(List<Guid> tasksToRemove)
        {
            if (tasksToRemove != null && tasksToRemove.Any())
            {
                _logger.Info("{message} {backupIds}", "Backup cleaner - removing multi db backups", tasksToRemove);
            }
            
            foreach (var id in tasksToRemove)
            {
                var idToRemove = await _guidMapper.GetTaskLocalId(id);
                await _multiDbTaskRepo.DeleteMultiDbTask(_dbOptionsProvider.CreateOptions(), idToRemove);
            }
        }

        /// <summary>
        /// Set difference local minus remote using T's default equality, so duplicates collapse:
        /// local [1,2,2,3] with remote [2] gives [1,3].
        /// </summary>
        private List<T> GetIdsToRemove<T>(IEnumerable<T> localIds, List<T> remoteIds)
        {
            return localIds.Except(remoteIds).ToList();
        }
    }
}
