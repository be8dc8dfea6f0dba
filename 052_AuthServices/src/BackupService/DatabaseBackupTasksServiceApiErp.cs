/*
 * Serves backup-task operations on top of the schedule, single-database, multi-database and
 * credentials services: listing tasks with schedules, reporting a task's status, creating tasks
 * and moving a task to another schedule. A status lookup by server and database first resolves the
 * server-side backup id through the read-only task repository, then reuses the lookup by id.
 * Creation resolves a schedule tag to a local id and then to its API Guid, and drops databases
 * that already have a task on the server. It calls the task service only when names are left.
 * Rescheduling rebuilds a full update model from the stored task with just the schedule replaced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ApiControllers;
using ApiControllers.Requests;
using Communication.PublicApi;
using CoreStructure;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.FunctionalSubsystems.CredentialsStore;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Enums;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;
using CoreStructure.HighLevelLogic;
using CoreStructure.HighLevelLogic.Schedules;
using CoreStructure.MultiDatabaseBackup;
using CoreStructure.MultiTaskTransferInformation.Interface;
using CoreStructure.ProtocolndependentControllers;
using MSSqlServerBackup;
using RsyncCommunication.Exceptions;
using SynchDb;
using SynchDb.DomainReposities.BackupConfiguration.DatabaseBackupServices;
using SynchDb.DomainReposities.DatabaseBackup;
using SynchDb.Models;
using AuthServices.BackupService.DTO;
using AuthServices.BackupService.Response;

namespace AuthServices.BackupService
{
	public class DatabaseBackupTasksServiceApiErp : IDatabaseBackupTasksServiceApiErp
	{
        private readonly IScheduleService _scheduleService;
        private readonly ISingleDbBackupService _databaseBackupManager;
        private readonly IMultiDbTaskReadonlyRepository _backupsReadonlyRepo;
        private readonly OneContextNoTransactionDbOptionsProvider _defaultDbOptionsProvider;
        private readonly IMultiDbTaskService _multiDbTaskService;
        private readonly ICredentialsStore _credentialsStore;
        private readonly IDatabaseBackupService _databaseBackupService;

        public DatabaseBackupTasksServiceApiErp(IScheduleService scheduleService, ISingleDbBackupService databaseBackupManager, IMultiDbTaskReadonlyRepository backupsReadonlyRepo, OneContextNoTransactionDbOptionsProvider defaultDbOptionsProvider, IMultiDbTaskService multiDbTaskService, ICredentialsStore credentialsStore, IDatabaseBackupService databaseBackupService)
        {
            _scheduleService = scheduleService;
            _databaseBackupManager = databaseBackupManager;
            _backupsReadonlyRepo = backupsReadonlyRepo;
            _defaultDbOptionsProvider = defaultDbOptionsProvider;
            _multiDbTaskService = multiDbTaskService;
            _credentialsStore = credentialsStore;
            _databaseBackupService = databaseBackupService;
        }
        /// <summary>
        /// Reads all schedules and all backup tasks in two independent calls and returns them side
        /// by side.
        /// </summary>
        public BackupTasksAndSchedulesDTO GetBackupTasksAndSchedules()
        {
            List<DbScheduleServiceGetModel> allSettedSchedulesFromDb = _scheduleService.GetDbSchedules();
            IList<IDatabaseBackupTask> backupTasks = _databaseBackupManager.GetBackupTasks();
            return new BackupTasksAndSchedulesDTO(allSettedSchedulesFromDb, backupTasks);
        }
        public async Task<BackupStatusDTO> GetDatabaseTaskStatus(string server, string database)
        {
            // Flattens the single-database tasks of every stored multi-database task and matches
            // the server and database pair. SingleOrDefault throws if two tasks match, and no
            // match ends in DatabaseBackupFileNotFoundException.
            BackupTasks? taskFromRepo = (await _backupsReadonlyRepo.GetTasksWithAllRelatedData(_defaultDbOptionsProvider.CreateOptions()))
                                       .SelectMany(m => m.BackupTasks)
                                       .SingleOrDefault(singleBackupTask => singleBackupTask.Server == server && singleBackupTask.DatabaseName == database);
            if (taskFromRepo == null)
            {
                throw new DatabaseBackupFileNotFoundException(null);
            }
            // BackupInfoIdOnServer is the id the by-id overload works with.
            var id = taskFromRepo.BackupInfoIdOnServer;
            return await GetDatabaseTaskStatus(id);
        }
        /// <summary>
        /// Combines several lookups for one id: the newest backup occurrence from the
        /// single-database service, and the task from the server, whose ScheduleId then gives the
        /// next run time and the schedule definition.
        /// </summary>
        public async Task<BackupStatusDTO> GetDatabaseTaskStatus(long id)
        {
            IBackupOccurence status = _databaseBackupManager.GetNewestBackupOccurence(id);
            var task = await _databaseBackupService.GetTaskFromServer(id);
            Int64 scheduleId = task.ScheduleId;
            var nextRuntime = _scheduleService.GetScheduleNextRunTime(scheduleId);
            var schedule = _scheduleService.GetDbSchedule(scheduleId);
            return new BackupStatusDTO(status, nextRuntime, id, schedule);
        }
        /// <summary>
        /// When the server already has a task for this database, that task's server id is returned
        /// and no new task is created, so repeated calls give the same id.
        /// </summary>
        public async Task<long?> AddMultiDbTaskWithSingleDatabase(DatabaseTaskDTO databaseTask)
        {
            BackupTasks? addedDbTask = await _databaseBackupService.GetTaskFromServer(databaseTask.ServerName, databaseTask.DatabaseName);
            if (addedDbTask != null)
            {
                //Done to avoid useless wasted resources
                return addedDbTask.BackupInfoIdOnServer;
            }
            MultiDbTaskDTO multiDbTaskDto = new MultiDbTaskDTO(databaseTask);
            MultiDbTaskResponse multiDbTaskResponse = await AddMultiDbTask(multiDbTaskDto);
            // The response maps server backup ids to database names, so with one database the
            // first entry's key is the new task's id. If AddMultiDbTask created nothing, Databases
            // is empty, FirstOrDefault yields a default pair and the returned key is 0, not null.
            var database = multiDbTaskResponse.Databases.FirstOrDefault();
            return database.Key;
        }
        /// <summary>
        /// Example: the tag resolves to a local schedule id and its Guid. Of names A and B, A
        /// already has a task on the server, so only B goes into the request. If neither regular
        /// nor system names remain, nothing is added and the result has a null MultiDbTaskId and no
        /// databases.
        /// </summary>
        public async Task<MultiDbTaskResponse> AddMultiDbTask(MultiDbTaskDTO multiDbTaskDto)
        {
            // The task service takes the schedule's API Guid rather than its local id, so the tag
            // goes through two lookups.
            long scheduleLocalId = _scheduleService.GetDbScheduleIdFromScheduleTag(multiDbTaskDto.ScheduleTag);
            Guid scheduleApiId = _scheduleService.GetDbScheduleApiId(scheduleLocalId);
            var databaseNames = await GetNonExistingDatabaseNames(multiDbTaskDto.ServerName, multiDbTaskDto.DatabaseNames);
            var systemDatabaseNames = await GetNonExistingDatabaseNames(multiDbTaskDto.ServerName, multiDbTaskDto.SystemDatabaseNames);
            if (databaseNames.Any() || systemDatabaseNames.Any())
            {
                AddMultiDbTaskAPIModel multiDbBackupRequest = CreateAddMultiDbTaskAPIModel(multiDbTaskDto, databaseNames, systemDatabaseNames, scheduleApiId);
                return await CreateMultiDbTask(multiDbBackupRequest);
            }
            return new MultiDbTaskResponse();
        }
        private async Task<MultiDbTaskResponse> CreateMultiDbTask(AddMultiDbTaskAPIModel multiDbBackupRequest)
        {
            // The permission check runs before AddMultiTask. The local id it returns is used to
            // re-read the stored task with all related data, so the response lists each
            // single-database task that was created.
            _multiDbTaskService.VerifySqlBackupPermission(multiDbBackupRequest);
            long multiDbTaskId = await _multiDbTaskService.AddMultiTask(multiDbBackupRequest, System.Threading.CancellationToken.None);
            MultiDbTask? multiDbTask = await _backupsReadonlyRepo.GetTaskWithAllRelatedData(_defaultDbOptionsProvider.CreateOptions(), multiDbTaskId);
            return new MultiDbTaskResponse(multiDbTask);
        }
        private static AddMultiDbTaskAPIModel CreateAddMultiDbTaskAPIModel(MultiDbTaskDTO multiDbTaskDto, List<string> databaseNames, List<string> systemDatabaseNames, Guid scheduleApiId)
        {
            // Name: `??` binds looser than `+`, so a null Name gives server, space and first
            // database, e.g. SQL1 and Sales give "SQL1 Sales". A MaxBackupsOnServer of 0 becomes a
            // retention of 5 backups. The scope holds only the filtered names and never adds new
            // databases automatically.
            var multiDbBackupRequest = new AddMultiDbTaskAPIModel
            {
                Name = multiDbTaskDto.Name ?? multiDbTaskDto.ServerName + " " + multiDbTaskDto.DatabaseNames.FirstOrDefault() ?? string.Empty,
                Description = multiDbTaskDto.Description,
                Server = new ServerInfo
                {
                    Name = multiDbTaskDto.ServerName,
                },
                Authentication = new AuthAPIModel
                {
                    Login = multiDbTaskDto.Login,
                    Password = multiDbTaskDto.Password,
                    Type = multiDbTaskDto.AuthenticationType
                },
                Scope = new ScopeAPIModel
                {
                    DatabaseNames = databaseNames,
                    SystemDatabaseNames = systemDatabaseNames,
                    Type = ScopeType.SelectedDatabases,
                    AutomaticallyAddNewDatabases = false
                },
                Retention = new RetentionApiModel
                {
                    Type = RetentionType.NumberOfBackups,
                    NumberOfBackups = multiDbTaskDto.MaxBackupsOnServer == 0 ? 5 : multiDbTaskDto.MaxBackupsOnServer
                },
                Encrypted = multiDbTaskDto.Encryption,
                ScheduleSettings = new ScheduleAPIModel(scheduleApiId),
                TaskSource = TaskSource.OPTIMA
            };
            return multiDbBackupRequest;
        }
        /// <summary>
        /// Finds the multi-database task that contains backup task BackupId and sends an update for
        /// it with the new schedule. Single throws unless exactly one stored multi-database task
        /// contains that id.
        /// </summary>
        public async Task ChangeBackupTaskSchedule(ChangeBackupTaskScheduleDTO task)
        {
            Int64 scheduleId = _scheduleService.GetDbScheduleIdFromScheduleTag(task.ScheduleTag);
            Guid scheduleApiId = _scheduleService.GetDbScheduleApiId(scheduleId);
            List<MultiDbTask> tasks = await _backupsReadonlyRepo.GetTasksWithAllRelatedData(_defaultDbOptionsProvider.CreateOptions());
            MultiDbTask multiDbTask = tasks.Single(t => t.BackupTasks.Any(backupTask => backupTask.BackupInfoIdOnServer == task.BackupId));
            // The database lists are rebuilt from the stored single-database tasks, split by
            // IsSystemDatabase. Name, description, encryption, retention and scope settings are
            // copied from the stored task, so only ScheduleSettings changes.
            var model = new ApiControllers.UpdateMultiDbTaskAPIModel
            {
                Authentication = new AuthAPIModel()
                {
                    Type = multiDbTask.Authentication.Type
                },
                Description = multiDbTask.Description,
                Encrypted = multiDbTask.Encryption,
                Name = multiDbTask.Name,
                Retention = multiDbTask.Retention.ToApiModel(),
                ScheduleSettings = new ScheduleAPIModel(scheduleApiId),
                Scope = new ScopeAPIModel
                {
                    AutomaticallyAddNewDatabases = multiDbTask.Scope.AutomaticallyAddNewDatabases,
                    Type = multiDbTask.Scope.Type,
                    DatabaseNames = multiDbTask.BackupTasks.Where(singleDbBackupTask => !singleDbBackupTask.IsSystemDatabase).Select(singleDbBackupTask => singleDbBackupTask.DatabaseName).ToList(),
                    SystemDatabaseNames = multiDbTask.BackupTasks.Where(singleDbBackupTask => singleDbBackupTask.IsSystemDatabase).Select(singleDbBackupTask => singleDbBackupTask.DatabaseName).ToList()
                }
            };
            // Login and password are only restored for login authentication (not Windows) with stored
            // credentials.
            if (multiDbTask.Authentication.Type != AuthenticationType.WindowsNT && multiDbTask.CredentialsId.HasValue)
            {
                var credentials = _credentialsStore.TryFindCredentials((int)multiDbTask.CredentialsId.Value);
                model.Authentication.Login = credentials.User;
                model.Authentication.Password = credentials.Password;
            }
            // A SQL Server task sends only its name, and a PostgreSQL task sends address, port and
            // SSL flag. A task with neither leaves model.Server unset.
            if (multiDbTask.ServerInfoSqlServer != null)
            {
                model.Server = new ServerInfo
                {
                    DbmsType = DbmsType.SqlServer,
                    Name = multiDbTask.ServerInfoSqlServer.Name,
                };
            }
            else if (multiDbTask.ServerInfoPostgres != null)
            {
                model.Server = new ServerInfo
                {
                    Address = multiDbTask.ServerInfoPostgres.Address,
                    Port = multiDbTask.ServerInfoPostgres.Port,
                    ForceSslConnection = multiDbTask.ServerInfoPostgres.ForceSslConnection,
                    DbmsType = DbmsType.Postgres,
                };
            }
            // The update is addressed by both the local id and the API Guid of the stored task.
            await _multiDbTaskService.UpdateMultiTask(multiDbTask.Id, multiDbTask.ApiID, model, System.Threading.CancellationToken.None);
        }
        /// <summary>
        /// Queries the server once per name, in input order, and keeps each name that has no task
        /// yet. An empty input gives an empty result, and a duplicated name without a task is kept
        /// twice.
        /// </summary>
        private async Task<List<string>> GetNonExistingDatabaseNames(string serverName, List<string> databaseNames)
        {
            List<string> result = new List<string>();
            foreach(var databaseName in databaseNames)
            {
                var task = await _databaseBackupService.GetTaskFromServer(serverName, databaseName);
                if(task is null)
                {
                    result.Add(databaseName);
                }
            }
            return result;
        }
    }
}
