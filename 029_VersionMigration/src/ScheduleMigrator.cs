/*
 * Converts schedules from the old schedule table into new file and database schedules and relinks
 * the root nodes and database backup tasks that used them. When none of the current database
 * schedules is of DatabaseSchedule type, Migrate first hands them to PostgresScheduleFixer. When
 * the old table is empty, it re-saves every current file and database schedule through the
 * schedule service with the backend request enabled. Each old schedule is then classified by which
 * root nodes, database backups and servers still point at it, migrated through
 * MigrateFileSchedule, MigrateDbSchedule or both, and deleted. Repository calls each create fresh
 * options from the provider registered as "OneContextNoTransaction".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Communication.BackupTasks;
using CoreStructure;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.Exceptions;
using HighLevel.Managers.Exceptions;
using CoreStructure.HighLevelLogic.Schedules;
using CoreStructure.TaskScheduler;
using CoreStructure.TaskScheduler.Enums;
using CoreStructure.TaskScheduler.MigrationToNewSchedules;
using NLog;
using RsyncCommunication.Exceptions;
using SynchDb.DomainReposities.DatabaseBackup;
using SynchDb.DomainReposities.FileBackup;
using SynchDb.DomainReposities.Schedules;
using SynchDb.Helpers;
using VersionMigration.Helpers;
using Communication.BackupTasks.Models;
using System.Net;
using Newtonsoft.Json;
using System.Threading;
using Unity;

namespace VersionMigration
{
    public class ScheduleMigrator : IScheduleMigrator
    {
        private readonly ScheduleConverter _scheduleConverter;
        private readonly IScheduleService _scheduleService;
        private readonly IRootNodesRepository _rootNodesRepository;
        private readonly IBackupTasksClient _backupTasksClient;
        private readonly ILogger _logger;
        private readonly IDbOptionsProvider _optionsProvider;
        private readonly PostgresScheduleFixer _postgresScheduleFixer;
        private readonly IScheduleHelper _scheduleHelper;
        private readonly ISchedulesRepositoryFacade _scheduleFacade;
        private readonly IFileSynchronizationService _fileSynchronizationService;
        private readonly IDatabaseBackupRepository _dbBackupRepository;

        public ScheduleMigrator(
            ScheduleConverter scheduleConverter,
            IScheduleService scheduleService,
            IRootNodesRepository rootNodesRepository,
            ISchedulesRepositoryFacade scheduleFacade,
            IDatabaseBackupRepository dbBackupRepository,
            IFileSynchronizationService fileSynchronizationService,
            IBackupTasksClient backupTasksClient,
            ILogger logger,
            [Dependency("OneContextNoTransaction")] IDbOptionsProvider optionsProvider,
            IScheduleHelper scheduleHelper)
        {
            _scheduleConverter = scheduleConverter;
            _scheduleService = scheduleService;
            _rootNodesRepository = rootNodesRepository;
            _scheduleFacade = scheduleFacade;
            _fileSynchronizationService = fileSynchronizationService;
            _dbBackupRepository = dbBackupRepository;
            _backupTasksClient = backupTasksClient;
            _logger = logger;
            _optionsProvider = optionsProvider;
            // The fixer is built here from the same service, facade, logger and options provider
            // rather than being injected.
            _postgresScheduleFixer = new PostgresScheduleFixer(_scheduleService, _scheduleFacade, _logger, _optionsProvider);
            _scheduleHelper = scheduleHelper;
        }

        /// <summary>
        /// Migration is executing in this steps:
        /// generate old schedules to new schedules
        /// get root nodes assigned to schedule
        /// if RootNode are not empty schedule was file schedule
        /// Call GetDBRootNode and get database ids, if database ids are not empty scheduleType was DB
        /// if none of above are empty, schedules was file and database and has to be separated
        /// if database ids are not empty but RootNodeIds are, schedule wasn't migrated in the first step and in server table it says ScheduleId = oldScheduleId
        /// </summary>
        public async System.Threading.Tasks.Task Migrate(CancellationToken cancellationToken)
        {
            var oldSchedules = _scheduleFacade.GetSchedules(false, _optionsProvider.CreateOptions());
            var dbSchedules = _scheduleService.GetDbSchedules();
            // All on an empty list returns true, so with no database schedules at all the fixer is
            // still called, with that empty list.
            var allPostgres = dbSchedules.All(x => x.Type != Schedules.Enums.ScheduleType.DatabaseSchedule);

            //schedules were created, go directly in the middle layers and migrate full backup settings from server to client
            if (allPostgres)
            {
                await _postgresScheduleFixer.FixPostgresDbSchedules(dbSchedules);
            }

            // With no old schedules, each current schedule is edited in place using its own Id,
            // triggers, name and type. A failure on one schedule is logged as a warning and the
            // loop moves on.
            if (oldSchedules.Count == 0)
            {
                var fileSchedules = _scheduleService.GetFileSchedules();

                foreach (var fileSchedule in fileSchedules)
                {
                    try
                    {
                        var schedule = new Schedules.Schedules.FileSchedule
                        {
                            Id = fileSchedule.Id,
                            Triggers = fileSchedule.Triggers,
                            Name = fileSchedule.Name,
                            Type = fileSchedule.Type
                        };

                        // The returned id is not used; the call is made for the edit itself and
                        // for the backend request that sentRequestToBackend: true asks for.
                        var scheduleId = await _scheduleService.EditFileSchedule(
                            schedule: schedule,
                            newDefaultName: false,
                            id: fileSchedule.ApiId /*in this case it's apiId*/,
                            defaultTag: null,
                            predefinedName: false,
                            sentRequestToBackend: true);
                    }
                    catch (Exception ex)
                    {
                        _logger.Warn(ex, "{message}{id}", "Error while editing file schedules - migration", fileSchedule?.ApiId);
                    }
                }

                // Read again rather than reusing the list taken at the start of the method.
                dbSchedules = _scheduleService.GetDbSchedules();

                foreach (var dbSchedule in dbSchedules)
                {
                    try
                    {
                        var schedule = new Schedules.Schedules.DatabaseSchedule
                        {
                            Id = dbSchedule.Id,
                            AlternatingBackupDifferentialCopies = dbSchedule.AlternatingBackupDifferentialCopies,
                            AlternatingBackupTriggers = dbSchedule.AlternatingBackupTriggers,
                            TransactionalBackupTriggers = dbSchedule.TransactionalBackupTriggers,
                            DifferentialBackupTriggers = dbSchedule.DifferentialBackupTriggers,
                            FullBackupTriggers = dbSchedule.FullBackupTriggers,
                            Name = dbSchedule.Name,
                            Type = dbSchedule.Type
                        };

                        // Same pattern as the file loop: the result is discarded and failures only
                        // produce a warning.
                        var scheduleId = await _scheduleService.EditDbSchedule(
                            schedule,
                            false,
                            dbSchedule.ApiId /*in this case it's apiId*/,
                            null,
                            true);
                    }
                    catch (Exception ex)
                    {
                        _logger.Warn(ex, "{message}{id}", "Error while editing db schedules - migration", dbSchedule?.ApiId);
                    }
                }
            }

            // Each old schedule with an id ends at DeleteSchedule below, unless
            // DatabaseBackupInfoNotFoundException is caught or an exception not caught here
            // escapes the loop.
            foreach (var oldSchedule in oldSchedules)
            {
                if (oldSchedule.Id == null) continue;

                // With neither root nodes nor database backups, a server in the old structure that
                // still points at the schedule makes it a server schedule. Otherwise only the old
                // file schedule is deleted. Example: ids [3] and [] give a file schedule, and []
                // and [8] give a database schedule.
                var rootNodeIds = _rootNodesRepository.GetRootNodeIdsByScheduleId(oldSchedule.Id.Value, _optionsProvider.CreateOptions());
                var dbBackupIds = _dbBackupRepository.GetDatabaseBackupIdsByScheduleId(oldSchedule.Id.Value, _optionsProvider.CreateOptions());

                try
                {
                    if (IsFileSchedule(rootNodeIds, dbBackupIds))
                    {
                        await MigrateFileSchedule(oldSchedule, cancellationToken);
                    }
                    else if (IsDatabaseSchedule(rootNodeIds, dbBackupIds))
                    {
                        // Tasks found through servers that still reference this schedule are added
                        // to the directly linked backups before relinking; AddRange keeps any id
                        // already in the list.
                        var tasksIds = FindDbBackupTasksWithScheduleIdO(oldSchedule);
                        dbBackupIds.AddRange(tasksIds);
                        var newId = await MigrateDbSchedule(oldSchedule);
                        await SetNewScheduleToDbBackupTask(dbBackupIds, newId);
                        // This branch creates no file schedule, and the old id is deleted through
                        // DeleteFileSchedule as well as by DeleteSchedule after the try.
                        _scheduleFacade.DeleteFileSchedule(oldSchedule.Id.Value, _optionsProvider.CreateOptions());
                    }
                    else if (IsFileAndDatabaseSchedule(rootNodeIds, dbBackupIds))
                    {
                        var tasksIds = FindDbBackupTasksWithScheduleIdO(oldSchedule);
                        dbBackupIds.AddRange(tasksIds);

                        // MigrateDbSchedule has to run first, because MigrateFileSchedule
                        // overwrites oldSchedule.Type, which MigrateDbSchedule converts and passes
                        // to AddDbSchedule.
                        var newId = await MigrateDbSchedule(oldSchedule);
                        await MigrateFileSchedule(oldSchedule, cancellationToken);

                        await SetNewScheduleToDbBackupTask(dbBackupIds, newId);
                    }
                    else if (IsServerSchedule(oldSchedule))
                    {
                        // Reached only when both id lists are empty, so the only link left is a
                        // server whose ScheduleId equals the old id. Only that server's tasks are
                        // relinked.
                        var tasksIds = FindDbBackupTasksWithScheduleIdO(oldSchedule);
                        var newId = await MigrateDbSchedule(oldSchedule);
                        await SetNewScheduleToDbBackupTask(tasksIds, newId);
                        _scheduleFacade.DeleteFileSchedule(oldSchedule.Id.Value, _optionsProvider.CreateOptions());
                    }
                    else _scheduleFacade.DeleteFileSchedule(oldSchedule.Id.Value, _optionsProvider.CreateOptions());
                }
                catch (FileScheduleNotFoundException)
                {
                    // These three not-found cases are only logged; control falls through to
                    // DeleteSchedule, so the old schedule is still removed.
                    _logger.Warn("{message}{id}", "Schedule migrator: Deleting file schedule, Schedule doesnt exist", oldSchedule.Id);
                }
                catch (DBScheduleNotFoundException)
                {
                    _logger.Warn("{message}{id}", "Schedule migrator: Deleting db schedule, Schedule doesnt exist", oldSchedule.Id);
                }
                catch (FileOrDbScheduleNotFoundException)
                {
                    _logger.Warn("{message}{id}", "Schedule migrator: Editing schedule, Schedule doesnt exist", oldSchedule.Id);
                }
                catch (DatabaseBackupInfoNotFoundException ex)
                {
                    _logger.Warn(ex, "{message}{id}{dbBackupIds}", "Schedule migrator: Skip migration, Backup info doesnt exist", oldSchedule.Id, dbBackupIds.ToArray());
                    // Here the loop continues before DeleteSchedule, so this old schedule stays in
                    // the old table.
                    continue;
                }

                _scheduleFacade.DeleteSchedule(oldSchedule.Id.Value, _optionsProvider.CreateOptions());
            }
        }

        /// <summary>
        /// For each old-structure server whose ScheduleId equals the old schedule's id, collects
        /// the ids of the tasks that GetBackupTaskForServerWithScheduleIdSetTo0 returns for it.
        /// When no server matches, the list is empty.
        /// </summary>
        private List<long> FindDbBackupTasksWithScheduleIdO(Schedule oldSchedule)
        {
            var tasksIds = new List<long>();

            var servers = _dbBackupRepository.GetUsedServersFromOldStructure(_optionsProvider.CreateOptions())
                .Where(s => s.ScheduleId == oldSchedule.Id).ToList();

            foreach (var server in servers)
            {
                var tasks =_dbBackupRepository.GetBackupTaskForServerWithScheduleIdSetTo0(server.Server, _optionsProvider.CreateOptions());
                tasksIds.AddRange(tasks.Select(task => task.Id));
            }

            return tasksIds;
        }

        /// <summary>
        /// Links each backup task to the new schedule through the helper, using the task's
        /// BackupInfoIdOnServer and its local id. When the backup info is missing, the local
        /// database backup is removed and the loop goes on with the next id. Any other exception
        /// stops the loop and reaches the caller.
        /// </summary>
        private async System.Threading.Tasks.Task SetNewScheduleToDbBackupTask(List<long> dbBackupIds, long newId)
        {
            foreach (var dbBackupId in dbBackupIds)
            {
                try
                {
                    var backupTask = _dbBackupRepository.GetBackupTask(dbBackupId, _optionsProvider.CreateOptions());
                    await _scheduleHelper.SetScheduleForBackupTask(backupTask.BackupInfoIdOnServer, backupTask.Id, newId);
                }
                catch (DatabaseBackupInfoNotFoundException e)
                {
                    _logger.Error(e, "{message}{dbBackupId}{newScheduleId}", "Error while setting new schedule to db backup task - remove db backup", dbBackupId, newId);
                    _dbBackupRepository.RemoveDbBackup(dbBackupId);
                }
            }
        }

        private async System.Threading.Tasks.Task<long> MigrateDbSchedule(Schedule oldSchedule)
        {
            string defaultTag = null;
            if (oldSchedule.IsDefaultProfile)
                defaultTag = ((char)oldSchedule.Type).ToString();

            var dbSchedule = _scheduleConverter.ConvertToDatabaseSchedule(oldSchedule);
            try
            {
                // The converted Type picks the new kind: PostgresSchedule maps to
                // NewScheduleType.PostgresSchedule and anything else to DbSchedule. The old Type
                // is passed along, and the returned id is the one that backup tasks are relinked
                // to.
                return await _scheduleService.AddDbSchedule(dbSchedule, dbSchedule.Type == Schedules.Enums.ScheduleType.PostgresSchedule ? NewScheduleType.PostgresSchedule : NewScheduleType.DbSchedule, oldSchedule.Type);
            }
            catch (BadRequestException ex)
            {
                // Migrate does not catch BadRequestException, so a rejected conversion ends the
                // whole migration after this log.
                _logger.Error("{message}{exception}", "Error old schedule validation", ex);
                throw;
            }
        }

        private async System.Threading.Tasks.Task MigrateFileSchedule(Schedule oldSchedule, CancellationToken cancellationToken)
        {
            bool predefinedName = false;
            string defaultTag = null;
            // Default profiles (often, optimal, weekly) map onto the predefined file schedule types
            // of the same kind and keep their predefined names. Any other schedule becomes a plain
            // one tagged "N". This method changes the Type of the oldSchedule passed in.
            if (oldSchedule.IsDefaultProfile)
            {
                switch (oldSchedule.Type)
                {
                    case ScheduleType.DbOftenBackupDefault:
                        oldSchedule.Type = ScheduleType.FileOftenBackupDefault;
                        defaultTag = "F";
                        break;
                    case ScheduleType.DbOptimalBackupDefault:
                        oldSchedule.Type = ScheduleType.FileOptimalBackupDefault;
                        defaultTag = "O";
                        break;
                    case ScheduleType.DbWeeklyBackupDefault:
                        oldSchedule.Type = ScheduleType.FileWeeklyBackupDefault;
                        defaultTag = "E";
                        break;
                    // A default profile of any other type keeps its Type and gets no tag, but is
                    // still treated as predefined.
                    default:
                        break;
                }
                predefinedName = true;
            }
            else
            {
                oldSchedule.Type = ScheduleType.Normal;
                defaultTag = "N";
            }
            // Converted after the Type change above, so the file schedule carries the file default
            // type or Normal.
            var fileSchedule = _scheduleConverter.ConvertToFileSchedule(oldSchedule);

            // The removals below expect these ids in the form "files-" followed by the id that the
            // backend reports.
            var fileTaskForSchedule = _scheduleFacade.GetFileTasksForSchedule(fileSchedule.Id.Value, _optionsProvider.CreateOptions());
            var taskIds = fileTaskForSchedule.Select(x => x.Id).ToList();

            var request = new FileScheduleMigrationRequest
            {
                TaskIds = taskIds
            };

            try
            {
                FileScheduleMigrationResponse scheduleSettings;
                try
                {
                    scheduleSettings = await _backupTasksClient.MigrateFilesSchedule(request, cancellationToken);
                }
                catch (CoreStructure.Communication.BackendCommunicationException ex)
                {
                    _logger.Error("{message} {databaseIds} {exception}", "Failed to migrate file schedule", taskIds.ToArray(), ex);

                    // Remove unauthorized and not found tasks and retry schedule migration
                    if (ex.StatusCode != HttpStatusCode.NotFound && ex.StatusCode != HttpStatusCode.Forbidden)
                    {
                        throw;
                    }

                    var errorForMigration = JsonConvert.DeserializeObject<ErrorForMigration>(ex.ReceivedContent);
                    var errorParamsForMigration = errorForMigration?.Params;

                    // With no parsable params, or with both lists empty, there is nothing to drop,
                    // so the original error is rethrown.
                    if (errorParamsForMigration == null || (!errorParamsForMigration.UnauthorizedTaskIds.Any() && !errorParamsForMigration.NotFoundTaskIds.Any()))
                    {
                        throw;
                    }

                    foreach (var unauthorizedTaskId in errorParamsForMigration.UnauthorizedTaskIds)
                    {
                        // Example: an unauthorized id 12 removes "files-12" from the request;
                        // Remove leaves the list unchanged when the string is not in it.
                        request.TaskIds.Remove("files-" + unauthorizedTaskId);
                    }

                    foreach (var notFoundTaskId in errorParamsForMigration.NotFoundTaskIds)
                    {
                        request.TaskIds.Remove("files-" + notFoundTaskId);
                        // A task the backend no longer knows also takes its local root node out of
                        // synchronization when a node with that remote id exists. The info log
                        // runs either way, with a null path when no node was found.
                        var rootNode = _rootNodesRepository.GetRootNodeByRemoteId(notFoundTaskId);
                        if (rootNode != null)
                            _fileSynchronizationService.RemoveFromSynchronization(rootNode.LocalPath);
                        _logger.Info("{message} {notFoundDatabaseId}", "Root node has been removed", rootNode?.LocalPath?.FullPath);
                    }

                    // If every task was dropped, no file schedule is edited and the method returns
                    // normally, so Migrate still deletes the old schedule.
                    if (!request.TaskIds.Any())
                    {
                        _logger.Warn("{message} {server}", "Not found file schedules to migrate", fileSchedule?.Id);
                        return;
                    }

                    _logger.Info("{message} {databaseIds}", "Migrate file schedules - retry", request.TaskIds.ToArray());

                    // There is only one retry; a second failure goes to the outer catch, which
                    // logs it and rethrows.
                    scheduleSettings = await _backupTasksClient.MigrateFilesSchedule(request, cancellationToken);
                }

                // A response without a schedule id becomes an exception, so the edit below never
                // runs without an id.
                if (!scheduleSettings.ScheduleSettings.ScheduleId.HasValue) throw new Exception();
                // Links the converted file schedule to the schedule id chosen by the backend, with
                // the tag and predefined flag set above.
                await _scheduleService.EditFileSchedule(fileSchedule, false, scheduleSettings.ScheduleSettings.ScheduleId.Value, defaultTag, predefinedName, true);
            }
            catch (Exception ex)
            {
                // Every exception in this method, including the 404/403 rethrows and retry
                // failures, is logged here and rethrown to Migrate.
                _logger.Error("{message} {exception}", "Error during file schedule migration in backup task", ex);
                throw;
            }
        }

        private bool IsServerSchedule(Schedule oldSchedule)
        {
            // Reads the server list again on every call; any server with this ScheduleId makes it
            // a server schedule.
            return _dbBackupRepository.GetUsedServersFromOldStructure(_optionsProvider.CreateOptions()).Any(s => s.ScheduleId == oldSchedule.Id);
        }

        private bool IsFileSchedule(List<long> rootNodeIds, List<long> dbBackupIds)
        {
            // These three checks split on whether each list is empty. Together with
            // IsServerSchedule, they select the branches in Migrate.
            return rootNodeIds.Any() && !dbBackupIds.Any();
        }

        private bool IsDatabaseSchedule(List<long> rootNodeIds, List<long> dbBackupIds)
        {
            return !rootNodeIds.Any() && dbBackupIds.Any();
        }

        private bool IsFileAndDatabaseSchedule(List<long> rootNodeIds, List<long> dbBackupIds)
        {
            return rootNodeIds.Any() && dbBackupIds.Any();
        }
    }
}
