/*
 * Wraps the public API's backup-task endpoints: creating, updating, starting, completing,
 * verifying, migrating and removing database and file backup tasks, and reading restore points and
 * task states. Every public method runs its request inside RequestWithReAuthorization, builds a
 * relative path, sends it with the inherited SendMessage and, where a result is expected,
 * deserializes the JSON body with Newtonsoft. Three static helpers build query strings; two of
 * them stamp the machine's current UTC offset onto task-creation and status requests. Two private
 * holder types receive id-to-name maps that are inverted into name-to-id dictionaries before
 * returning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using IHttpClientFactory = System.Net.Http.IHttpClientFactory;
using System.Threading.Tasks;
using CoreStructure.ApiContracts.ApiRequests;
using Communication.BackupTasks.Models;
using Communication.BackupTasks.Models.MultiFileTask;
using Communication.BackupTasks.Models.StartFileTask;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Polly;
using NLog;
using ApiControllers;
using Communication.Communication;
using Communication.PublicApi;

namespace Communication.BackupTasks
{
    public sealed class BackupTasksClient : LoggedUserHttpClientBase, IBackupTasksClient
    {
        #region private members

        /// <summary>
        /// Every request this client makes is addressed through the PublicApi entry of the
        /// logged-servers addressing passed to the base class.
        /// </summary>
        protected override AddressName AddressName { get; } = AddressName.PublicApi;

        /// <summary>
        /// All dependencies go straight to the base class, whose constructor takes them in a
        /// different order: logger first, then session, addressing and factory.
        /// </summary>
        public BackupTasksClient(IUserSessionMaintainer sessionMaintainer, ILoggedServersAddressing loggedServersAddressing, IHttpClientFactory httpClientFactory, ILogger logger)
            : base(logger, sessionMaintainer, loggedServersAddressing, httpClientFactory) { }

        #endregion
        #region IBackupTasksClient

        public async Task<BackupTasksAddMultiDbTaskResponse> AddMultiDbTask(AddMultiDbTaskAPIModel request, System.Threading.CancellationToken cancellationToken)
        {
            // The lambda is the unit handed to RequestWithReAuthorization, so path building,
            // sending and parsing all happen inside each attempt.
            return await RequestWithReAuthorization(async () =>
            {
                var PATH = "";
                // The endpoint depends on the server's DBMS type: SQL Server and PostgreSQL tasks
                // live under separate resource collections of the same API.
                if (request.Server.DbmsType == DbmsType.SqlServer)
                    PATH = "backup/database-backup/sql-server-backup/tasks";
                else if (request.Server.DbmsType == DbmsType.Postgres)
                    PATH = "backup/database-backup/postgre-sql-backup/tasks";

                // The hour offset from AddTimezoneOffsetToQueryParam is appended to the path, and
                // the caller's API model is wrapped in the request contract before serialization.
                var response = await SendMessage(HttpMethod.Post, AddTimezoneOffsetToQueryParam(PATH), new BackupTasksAddMultiDbTaskRequest(request), cancellationToken);
                return JsonConvert.DeserializeObject<BackupTasksAddMultiDbTaskResponse>(await response.Content.ReadAsStringAsync());
            });
        }

        public async Task<BackupTasksAddMultiDbTaskResponse> UpdateMultiDbTask(Guid id, AddMultiDbTaskAPIModel request, System.Threading.CancellationToken cancellationToken)
        {
            return await RequestWithReAuthorization(async () =>
            {
                var PATH = "";
                // Same DBMS-to-collection choice as AddMultiDbTask; update and create share one
                // resource path.
                if (request.Server.DbmsType == DbmsType.SqlServer)
                    PATH = "backup/database-backup/sql-server-backup/tasks";
                else if (request.Server.DbmsType == DbmsType.Postgres)
                    PATH = "backup/database-backup/postgre-sql-backup/tasks";

                // An update is a PUT to the collection itself; the task id travels inside the
                // request body rather than in the path.
                var response = await SendMessage(HttpMethod.Put, AddTimezoneOffsetToQueryParam(PATH), new BackupTasksUpdateMultiDbTaskRequest(id, request), cancellationToken);
                return JsonConvert.DeserializeObject<BackupTasksAddMultiDbTaskResponse>(await response.Content.ReadAsStringAsync());
            });
        }

        public async Task RemoveBackupTasks(IList<Guid> taskIds, System.Threading.CancellationToken cancellationToken)
        {
            await RequestWithReAuthorization(async () =>
            {
                // The Guid list is wrapped in an anonymous object so the body is a JSON object
                // with a taskIds property rather than a bare array.
                await SendMessage(HttpMethod.Post, "backup/operations/delete-tasks", new { taskIds }, cancellationToken);
            });
        }

        public async Task RemoveBackupTasks(Int64 taskId, System.Threading.CancellationToken cancellationToken)
        {
            await RequestWithReAuthorization(async () =>
            {
                // The numeric id is turned into a string id with a "databases-" prefix and sent to
                // the same delete endpoint as the Guid overload; for example 42 becomes
                // "databases-42".
                await SendMessage(HttpMethod.Post, "backup/operations/delete-tasks", new { taskIds = new List<string>(){ "databases-" + taskId } }, cancellationToken);
            });
        }

        public async Task<StartBackupTaskInfo> StartDatabaseBackup(Guid id, System.Threading.CancellationToken cancellationToken)
        {
            return await RequestWithReAuthorization(async () =>
            {
                // A single id goes to activate-tasks, while several ids go to run-tasks in
                // StartDatabaseBackups.
                var response = await SendMessage(HttpMethod.Post, "backup/operations/activate-tasks", new TaskListParameters(id), cancellationToken);
                var contentString = await response.Content.ReadAsStringAsync();
                var dataList = JsonConvert.DeserializeObject<List<StartBackupTaskInfo>>(contentString);
                // Single throws unless the response list holds exactly one entry, so an empty or
                // multi-item reply surfaces as an exception instead of a silent pick.
                return dataList.Single();
            });
        }

        public async Task<StartBackupTaskInfoBackupTasksResponse> StartDatabaseBackups(IList<Guid> ids, System.Threading.CancellationToken cancellationToken)
        {
            return await RequestWithReAuthorization(async () =>
            {
                // The caller's IList is copied with ToList because TaskListParameters is built
                // from a list.
                var response = await SendMessage(HttpMethod.Post, "backup/operations/run-tasks", new TaskListParameters(ids.ToList()), cancellationToken);
                var contentString = await response.Content.ReadAsStringAsync();
                var dataList = JsonConvert.DeserializeObject<StartBackupTaskInfoBackupTasksResponse>(contentString);

                // Each returned task is only checked and logged; suspicious entries still reach
                // the caller unchanged.
                foreach (var backupInfo in dataList.Tasks)
                {
                    // A file id of zero or less is logged as an improper destination, with the
                    // offending id and the task id as structured properties.
                    if (backupInfo.Target.FileId <= 0)
                        _log.Warn("{message} {targetFolderId} {backupTaskId}", "Improper backup file destination", backupInfo.Target.FileId,
                            backupInfo.BackupTaskId);
                    // An all-zero backup Guid is logged so the task can be traced; the method does
                    // not stop on it.
                    if (backupInfo.BackupId == Guid.Empty)
                        _log.Warn("{message} {backupTaskId}", "Empty backup id", backupInfo.BackupTaskId);
                }

                return dataList;
            });
        }

        public async Task CompleteDatabaseBackup(SynchDb.MultiDbTaskOccurrenceIdentity occurrenceId, Status state, List<BackupFileInfo> backupFileInfos = null,
            CoreStructure.ApiContracts.ApiRequests.MultiDbTask.PostgresConfigApiModel postgresConfig = null,
            List<BackupRootIssue> backupRootIssues = null) 
        {
            // Logging happens once, before any attempt; enums in the file and issue lists are
            // written as names, state may be null, and null lists serialize as the text null.
            _log.Info("{message} {backupId} {state} {backupFileInfos} {backupRootIssues}", "Completing database backup process",
                occurrenceId.MultiDbBackupTaskOccurrenceApiId, state?.Outcome, JsonConvert.SerializeObject(backupFileInfos, new JsonSerializerSettings
                {
                    Converters = { new Newtonsoft.Json.Converters.StringEnumConverter() }
                }), JsonConvert.SerializeObject(backupRootIssues, new JsonSerializerSettings
                {
                    Converters = { new Newtonsoft.Json.Converters.StringEnumConverter() }
                }));

            await RequestWithReAuthorization(async () =>
            {
                // The path carries the occurrence's API id, so completion is posted against that
                // single run rather than against the task.
                var PATH = $"backup/operations/{occurrenceId.MultiDbBackupTaskOccurrenceApiId}/complete";

                // The network retry policy sits inside the re-authorization wrapper, so transient
                // network failures are retried within each authorization attempt. No cancellation
                // token reaches this send.
                await NetworkRetryPolicy.ExecuteAsync(async () =>
                {
                    await this.SendMessage(HttpMethod.Post, PATH, new CompleteTaskRequest(state, backupRootIssues, backupFileInfos, postgresConfig));
                }, "CompleteDatabaseBackup", _log);
            });
        }

        public async Task CompleteFileBackup(Guid backupId, Status state, List<BackupRootIssue> backupRootIssues = null) 
        {
            // Same pre-request logging as database completion, but only the issue list is
            // serialized.
            _log.Info("{message} {backupId} {state} {backupRootIssues}", "Completing file backup process",
                backupId, state?.Outcome, JsonConvert.SerializeObject(backupRootIssues, new JsonSerializerSettings
                {
                    Converters = { new Newtonsoft.Json.Converters.StringEnumConverter() }
                }));

            await RequestWithReAuthorization(async () =>
            {
                var PATH = $"backup/operations/{backupId}/complete";
                // File backups send no file list and no PostgreSQL config, so both are passed as
                // null in the shared completion contract.
                await SendMessage(HttpMethod.Post, PATH, new CompleteTaskRequest(state, backupRootIssues, null, null));
            });
        }

        public async Task<LocalBackupFilesInfo> GetRemoteFilesFromRestorePointsAsync(Guid taskUuid)
        {
            return await RequestWithReAuthorization(async () =>
            {
                var PATH = $"backup/database-backup/tasks/{taskUuid}/restore-points/files";
                // Uses the path-only SendMessage overload; the restore-point files for the task
                // come back as one LocalBackupFilesInfo object.
                var response = await SendMessage(PATH);
                var contentString = await response.Content.ReadAsStringAsync();
                return JsonConvert.DeserializeObject<LocalBackupFilesInfo>(contentString);
            });
        }
        public async Task SetBackupState(Guid backupId, Status.StatusType state)
        {
            await RequestWithReAuthorization(async () =>
            {
                // The backup id is placed in the path and the new state is sent as a JSON object
                // whose single property is named state.
                var PATH = $"backup/operations/{backupId}/state";
                await SendMessage(HttpMethod.Post, PATH, new { state });
            });
        }

        public async Task AddActivityForBackupTask(Guid backupTaskId, Status.StatusOutcome outcome)
        {
            await RequestWithReAuthorization(async () =>
            {
                var PATH = $"backup/tasks/{backupTaskId}/activities";
                // Activities are recorded per task, not per backup, and carry only the outcome.
                await SendMessage(HttpMethod.Post, PATH, new AddActivityRequest(outcome));
            });
        }

        public async Task<DatabasesRestorePointResponse> GetRestorePointDatabase(Guid taskId, long restorePointId, System.Threading.CancellationToken cancellationToken)
        {
            return await RequestWithReAuthorization(async () =>
            {
                // The restore point is addressed by the task Guid plus its numeric id; the
                // cancellation token is not passed on.
                var PATH = $"backup/database-backup/tasks/{taskId}/restore-points/{restorePointId}";
                var response = await SendMessage(PATH);
                var contentString = await response.Content.ReadAsStringAsync();
                return JsonConvert.DeserializeObject<DatabasesRestorePointResponse>(contentString);
            });
        }
        public async Task<DatabaseRestorePoint> GetRestoreViaAlternativeBackup(Guid taskId, long restorePointId, long alternativeBackupRestoreFileId, System.Threading.CancellationToken cancellationToken)
        {
            return await RequestWithReAuthorization(async () =>
            {
                // The alternative backup file id is added as an extra path segment after
                // restore-via, which selects a different source for the same restore point.
                var PATH = $"backup/database-backup/tasks/{taskId}/restore-points/{restorePointId}/restore-via/{alternativeBackupRestoreFileId}";
                var response = await SendMessage(PATH);
                var contentString = await response.Content.ReadAsStringAsync();
                return JsonConvert.DeserializeObject<DatabaseRestorePoint>(contentString);
            });
        }

        public async Task<FileRestorePointResponse> GetFileRestorePoint(Guid taskId, long restorePointId, System.Threading.CancellationToken cancellationToken)
        {
            return await RequestWithReAuthorization(async () =>
            {
                // File restore points use the file-backup branch of the API, unlike the
                // database-backup paths above.
                var path = $"backup/file-backup/tasks/{taskId}/restore-points/{restorePointId}";
                var response = await SendMessage(path);
                var contentString = await response.Content.ReadAsStringAsync();
                var restorePoint = JsonConvert.DeserializeObject<FileRestorePointResponse>(contentString);
                return restorePoint;
            });
        }

        public async Task<Int64> GetFileIdFromTaskId(string taskId)
        {
            return await RequestWithReAuthorization(async () =>
            {
                var PATH = "backup/tasks/" + taskId;
                var response = await SendMessage(PATH);
                // The body is parsed as a loose JObject instead of a typed model, and only
                // target.fileId is read.
                var responseJson = JObject.Parse(await response.Content.ReadAsStringAsync());
                // The response must contain target.fileId; a missing target makes the indexer
                // chain fail, and a null or non-numeric value makes the Int64 cast throw.
                var fileId = (Int64)responseJson["target"]["fileId"];
                return fileId;
            });
        }
        public async Task<MultiFileTaskResponse> AddFileBackupTask(AddFileBackupApiModel request, System.Threading.CancellationToken cancellationToken)
        {
            return await RequestWithReAuthorization(async () =>
            {
                var PATH = "backup/file-backup/local-file-backup/tasks";
                // Local file tasks get the same hour-offset query parameter as database tasks.
                var response = await SendMessage(HttpMethod.Post, AddTimezoneOffsetToQueryParam(PATH), new NewMultiFileTaskRequest(request), cancellationToken);
                var contentString = await response.Content.ReadAsStringAsync();
                return JsonConvert.DeserializeObject<MultiFileTaskResponse>(contentString);
            });
        }

        public async Task<MultiFileTaskResponse> UpdateFileBackupTask(Guid id, AddFileBackupApiModel request, System.Threading.CancellationToken cancellationToken)
        {
            return await RequestWithReAuthorization(async () =>
            {
                var PATH = "backup/file-backup/local-file-backup/tasks";
                // As with database tasks, the edit is a PUT to the collection and the id travels
                // inside EditMultiFileTaskRequest.
                var response = await SendMessage(HttpMethod.Put, AddTimezoneOffsetToQueryParam(PATH), new EditMultiFileTaskRequest(id, request), cancellationToken);
                var contentString = await response.Content.ReadAsStringAsync();
                return JsonConvert.DeserializeObject<MultiFileTaskResponse>(contentString);
            });
        }

        public async Task<MultiFileTaskResponse> AddNetworkBackupTask(AddNetworkLocationApiRequest request, System.Threading.CancellationToken cancellationToken)
        {
            return await RequestWithReAuthorization(async () =>
            {
                var PATH = "backup/file-backup/network-location-backup/tasks";
                // Network-location tasks reuse the file-task request and response contracts and
                // differ only in the collection path.
                var response = await SendMessage(HttpMethod.Post, AddTimezoneOffsetToQueryParam(PATH), new NewMultiFileTaskRequest(request), cancellationToken);
                var contentString = await response.Content.ReadAsStringAsync();
                return JsonConvert.DeserializeObject<MultiFileTaskResponse>(contentString);
            });
        }

        public async Task<MultiFileTaskResponse> UpdateNetworkBackupTask(Guid id, AddNetworkLocationApiRequest request, System.Threading.CancellationToken cancellationToken)
        {
            return await RequestWithReAuthorization(async () =>
            {
                var PATH = "backup/file-backup/network-location-backup/tasks";
                var response = await SendMessage(HttpMethod.Put, AddTimezoneOffsetToQueryParam(PATH), new EditMultiFileTaskRequest(id, request), cancellationToken);
                var contentString = await response.Content.ReadAsStringAsync();
                return JsonConvert.DeserializeObject<MultiFileTaskResponse>(contentString);
            });
        }

        public async Task<StartFileTasksResponse> StartFileBackups(StartFileTasksRequest startFileTasksRequest)
        {
            return await RequestWithReAuthorization(async () =>
            {
                // Shares the run-tasks endpoint with StartDatabaseBackups but sends the caller's
                // request as is, with no timezone parameter and no checks on the response.
                var response = await SendMessage(HttpMethod.Post, "backup/operations/run-tasks", startFileTasksRequest);
                var contentString = await response.Content.ReadAsStringAsync();
                return JsonConvert.DeserializeObject<StartFileTasksResponse>(contentString);
            });
        }

        public async Task<UpdateBackupDiffsResponse> UpdateBackupDiffs(Guid backupId, UpdateBackupDiffsRequest updateBackupDiffsRequest)
        {
            return await RequestWithReAuthorization(async () =>
            {
                var PATH = $"backup/operations/{backupId}/backup-diffs";
                // Diffs are replaced with PUT on the backup's own resource.
                var response = await SendMessage(HttpMethod.Put, PATH, updateBackupDiffsRequest);
                var contentString = await response.Content.ReadAsStringAsync();
                return JsonConvert.DeserializeObject<UpdateBackupDiffsResponse>(contentString);
            });
        }

        public async Task<VerifyBackupFilesResponse> VerifyBackupFiles(Guid backupId, List<long> fileIds)
        {
            return await RequestWithReAuthorization(async () =>
            {
                var PATH = $"backup/operations/{backupId}/verify";
                // The file ids are wrapped as a fileIds property; the server's verdict is returned
                // without inspection.
                var response = await SendMessage(HttpMethod.Post, PATH, new { fileIds });
                var contentString = await response.Content.ReadAsStringAsync();
                return JsonConvert.DeserializeObject<VerifyBackupFilesResponse>(contentString);
            });
        }

        public async Task<IDictionary<string, long>> AddDatabasesToMultiDbTask(Guid taskId, List<string> databaseNames, List<string> systemDatabases)
        {
            return await RequestWithReAuthorization(async () =>
            {
                var PATH = $" backup/database-backup/sql-server-backup/tasks/{taskId}/databases";
                // BaseAddrApiV2 is passed to SendMessage as the base address for this call only.
                var response = await SendMessage(HttpMethod.Put, PATH, new BackupTasksAddDatabasesToMultiDbTaskRequest(databaseNames, systemDatabases), BaseAddrApiV2);

                var content = await response.Content.ReadAsStringAsync();
                var data = JsonConvert.DeserializeObject<AddDatabasesToMultiTaskResponseHolder>(content);

                // Both id-to-name maps are merged and inverted to name-to-id. For example
                // {5:"Sales"} and {1:"master"} give {"Sales":5,"master":1}. Union drops identical
                // pairs, but the same name under two ids makes ToDictionary throw.
                return data.Databases.Union(data.SystemDatabases)
                    .ToDictionary(kvp => kvp.Value, kvp => kvp.Key);
            });
        }

        public async Task<IDictionary<string, long>> GetMultiDbTaskDatabases(Guid taskId)
        {
            return await RequestWithReAuthorization(async () =>
            {
                var path = $"backup/tasks/{taskId}";
                var response = await this.SendMessage(HttpMethod.Get, path);

                var content = await response.Content.ReadAsStringAsync();
                var data = JsonConvert.DeserializeObject<GetMultiDbTaskResponseHolder>(content);

                // A null body or missing Databases property yields an empty result instead of an
                // exception.
                var databases = data?.Databases ?? new Dictionary<long, string>();

                // Inverted like AddDatabasesToMultiDbTask, so callers look ids up by database
                // name; a repeated name would throw.
                return databases.ToDictionary(kvp => kvp.Value, kvp => kvp.Key);
            });
        }

        public async Task<List<string>> GetBackupTasksIds(System.Threading.CancellationToken cancellationToken, string version)
        {
            return await RequestWithReAuthorization(async () =>
            {
                var PATH = "backup/tasks/ids/all";
                // The version is appended as a query parameter and no body is sent.
                var result = await SendMessage(HttpMethod.Get, AddQueryParam(PATH, "version", version), null, cancellationToken);
                // ReadAsAsync reads the body as a JSON string array; ToList then returns a fresh
                // list.
                var ids = await result.Content.ReadAsAsync<List<string>>();
                return ids.ToList();
            });
        }
        public async Task<TaskMigrationResponse> MigrateTasks(TaskMigrationRequest request, System.Threading.CancellationToken cancellationToken)
        {
            return await RequestWithReAuthorization(async () =>
            {
                var PATH = "backup/operations/migrate";
                // Migration is the only operations call that carries the hour offset.
                var response = await SendMessage(HttpMethod.Post, AddTimezoneOffsetToQueryParam(PATH), request, cancellationToken);
                return JsonConvert.DeserializeObject<TaskMigrationResponse>(await response.Content.ReadAsStringAsync());
            });
        }
        public async Task<MultiFileTaskResponse> MigrateFileTasks(FileTaskMigrationRequest request, System.Threading.CancellationToken cancellationToken)
        {
            return await RequestWithReAuthorization(async () =>
            {
                // File-task migration returns the same response shape as creating a file task.
                var PATH = "backup/operations/file-backup/migrate-task";
                var response = await SendMessage(HttpMethod.Post, PATH, request, cancellationToken);
                return JsonConvert.DeserializeObject<MultiFileTaskResponse>(await response.Content.ReadAsStringAsync());
            });
        }
        public async Task UpdateMultiTaskSchedule(Guid taskId, Guid scheduleId, System.Threading.CancellationToken cancellationToken)
        {
            await RequestWithReAuthorization(async () =>
            {
                // The schedule is attached by id; the schedule must already exist, since only its
                // Guid is sent.
                var path = $"backup/tasks/{taskId}/set-schedule";
                await SendMessage(HttpMethod.Post, path, new { scheduleId }, cancellationToken);
            });
        }

        public async Task<FileScheduleMigrationResponse> MigrateFilesSchedule(FileScheduleMigrationRequest request, System.Threading.CancellationToken cancellationToken)
        {
            return await RequestWithReAuthorization(async () =>
            {
                var PATH = "backup/operations/file-backup/migrate-schedule";
                var response = await SendMessage(HttpMethod.Post, PATH, request, cancellationToken);
                return JsonConvert.DeserializeObject<FileScheduleMigrationResponse>(await response.Content.ReadAsStringAsync());
            });
        }

        public async Task SetFileFilter(FileFilterApiModel filter, string taskId)
        {
            await RequestWithReAuthorization(async () =>
            {
                // The raw task id string is concatenated into the path without encoding.
                var path = "backup/operations/file-backup/" + taskId + "/set-filter";
                await SendMessage(HttpMethod.Post, path, new { filter });
            });
        }

        public async Task<Dictionary<Guid, RemoteTaskStatus>> GetTasksStates()
        {
            string path = "backup/tasks/statuses";
            return await RequestWithReAuthorization(async () =>
            {
                // The offset here is in minutes with an inverted sign, unlike the hour offset used
                // for task creation.
                var response = await SendMessage(HttpMethod.Get, AddTimezoneOffsetInMinutesToQueryParam(path));
                // A null validated body becomes an empty list, giving an empty dictionary.
                var dto = await PublicApiResponseValidator.Validate<RemoteTasksStatusesResponse>(response);
                var statuses = dto?.Statuses ?? new List<RemoteTasksStatuses>();
                // Entries with an empty Guid are dropped before keying by TaskUuid; two entries
                // with the same Guid make ToDictionary throw. Both backup times are converted to
                // UTC, and null stays null.
                return statuses.Where(x => x.TaskUuid != Guid.Empty).ToDictionary(x => x.TaskUuid, x => new RemoteTaskStatus
                {
                    Id = x.TaskUuid,
                    Type = x.Type,
                    Outcome = x.Outcome,
                    LastBackupTimeUtc = x.LastBackupTime?.ToUniversalTime(),
                    NextBackupTimeUtc = x.NextBackupTime?.ToUniversalTime(),
                });
            });
        }

        #endregion

        /// <summary>
        /// Sends the whole-hour part of the local offset, positive east of UTC: UTC+2 gives
        /// timezoneOffset=2. Because TimeSpan.Hours drops minutes, UTC+5:30 is sent as 5 and
        /// UTC-3:30 as -3.
        /// </summary>
        private static string AddTimezoneOffsetToQueryParam(string path)
        {
            // Timezone offset in hours
            var offset = DateTimeOffset.Now.Offset;
            path = AddQueryParam(path, "timezoneOffset", offset.Hours.ToString());
            return path;
        }

        private static string AddTimezoneOffsetInMinutesToQueryParam(string path)
        {
            // Casting TotalMinutes keeps half-hour zones intact; UTC+5:30 gives 330.
            var offset = DateTimeOffset.Now.Offset;
            var minutes = (int)offset.TotalMinutes;
            // Timezone offset to GMT in minutes, should be -60 for GMT+1
            var offsetToGMT = -1 * minutes;
            path = AddQueryParam(path, "timezoneOffset", offsetToGMT.ToString());
            return path;
        }

        private static string AddQueryParam(string path, string paramName, string paramValue)
        {
            // The separator keeps the helper composable: the first parameter adds ?, and later
            // ones add & after a path that already has a query.
            var querySeparator = (path.Contains("?") ? '&' : '?');
            var queryBuilder = new System.Text.StringBuilder(path);
            queryBuilder.Append(querySeparator);
            // Name and value are both URL-encoded, so spaces become + and reserved characters are
            // escaped. For example "backup/tasks/ids/all" with version 2 gives
            // "backup/tasks/ids/all?version=2".
            queryBuilder.Append(System.Web.HttpUtility.UrlEncode(paramName));
            queryBuilder.Append('=');
            queryBuilder.Append(System.Web.HttpUtility.UrlEncode(paramValue));
            return queryBuilder.ToString();
        }

        /// <summary>
        /// Receives the databases-endpoint reply, in which ordinary and system databases arrive as
        /// separate id-to-name maps that are merged and inverted afterwards.
        /// </summary>
        private class AddDatabasesToMultiTaskResponseHolder
        {
            public Dictionary<long, string> Databases { get; set; }

            public Dictionary<long, string> SystemDatabases { get; set; }
        }

        /// <summary>
        /// Reads only the Databases map from a task reply; any other properties in the JSON are
        /// ignored during deserialization.
        /// </summary>
        private class GetMultiDbTaskResponseHolder
        {
            public Dictionary<long, string> Databases { get; set; }
        }
    }
}
