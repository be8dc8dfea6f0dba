/*
 * Client for the public API's schedule endpoints, creating, updating and deleting file and
 * database backup schedules. Each method wraps its work in RequestWithReAuthorization from the
 * base class. Inside, it sends the matching request body with SendMessage and, for add and update,
 * reads the response body as a string. That string is deserialized with Newtonsoft.Json into the
 * API schedule type. Database schedule calls pick the PostgreSQL or the general endpoint from the
 * schedule's type.
 */
using Communication;
using Communication.Communication;
using Communication.BackupTasks;
using Communication.BackupTasks.Models;
using CoreStructure.HighLevelLogic.Schedules;
using Newtonsoft.Json;
using NLog;
using Schedules.Enums;
using Schedules.Schedules;
using System;
using System.Net.Http;
using IHttpClientFactory = System.Net.Http.IHttpClientFactory;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace Communication.BackupTasks
{
  public sealed class SchedulesClient : LoggedUserHttpClientBase, ISchedulesClient
  {
    public NLog.ILogger _logger { get; }

    /// <summary>
    /// Directs every request of this client to the public API address.
    /// </summary>
    protected override AddressName AddressName => AddressName.PublicApi;
    public SchedulesClient(IUserSessionMaintainer sessionMaintainer, ILoggedServersAddressing loggedServersAddressing, IHttpClientFactory httpClientFactory, NLog.ILogger logger)
       : base(logger, sessionMaintainer, loggedServersAddressing, httpClientFactory)
    {
    }

    public async Task<FileScheduleAPI> AddFileSchedule(FileSchedule request, bool isDefaultSchedule)
    {
      // The lambda holds the whole send-and-read step, so the base class can re-run it after
      // re-authorizing.
      return await RequestWithReAuthorization<FileScheduleAPI>(async () =>
      {
        HttpResponseMessage httpResponse = await SendMessage(HttpMethod.Post,
          "backup/file-backup/schedules", new BackupTasksAddFileScheduleRequest(request, isDefaultSchedule));

        var json = await httpResponse.Content.ReadAsStringAsync();
        // The status code is not checked here, so this reads whatever body comes back. An empty
        // body makes Newtonsoft return null.
        return JsonConvert.DeserializeObject<FileScheduleAPI>(json);
      });
    }

    public async Task<FileScheduleAPI> UpdateFileSchedule(FileSchedule request, bool? isDefaultSchedule, Guid id)
    {
      return await RequestWithReAuthorization<FileScheduleAPI>(async () =>
      {
        // The update goes to the collection path with no id in the URL. The schedule is identified
        // by the Id inside the request body.
        string PATH = $"backup/file-backup/schedules";
        HttpResponseMessage httpResponse = await SendMessage(HttpMethod.Put,
          PATH, new BackupTasksUpdateFileScheduleRequest(request, isDefaultSchedule, id));

        var json = await httpResponse.Content.ReadAsStringAsync();
        return JsonConvert.DeserializeObject<FileScheduleAPI>(json);
      });
    }

    public async Task DeleteFileSchedule(Guid id)
    {
      await RequestWithReAuthorization(async () =>
      {
        string PATH = $"backup/file-backup/schedules/{id}";
        // The id travels in the URL, and an empty object stands in as the body argument
        // SendMessage takes.
        await SendMessage(HttpMethod.Delete, PATH, new object());
      });
    }

    public async Task<DatabaseScheduleAPI> AddDatabaseSchedule(DatabaseSchedule request, bool isDefaultSchedule)
    {
      return await RequestWithReAuthorization<DatabaseScheduleAPI>(async () =>
      {
        // PostgreSQL schedules are posted to their own endpoint; every other type uses the general
        // one.
        string PATH = CreatePathForDatabaseScheduleAction(request.Type);
        HttpResponseMessage httpResponse =
          await SendMessage(HttpMethod.Post, PATH, new BackupTasksAddDatabaseScheduleRequest(request, isDefaultSchedule));

        var json = await httpResponse.Content.ReadAsStringAsync();
        return JsonConvert.DeserializeObject<DatabaseScheduleAPI>(json);
      });
    }

    public async Task<DatabaseScheduleAPI> UpdateDatabaseSchedule(DatabaseSchedule request, bool? isDefaultSchedule, Guid id)
    {
      return await RequestWithReAuthorization<DatabaseScheduleAPI>(async () =>
      {
        // Update follows the same type-based path choice as add, with the id carried in the body.
        string PATH = CreatePathForDatabaseScheduleAction(request.Type);
        HttpResponseMessage httpResponse = await SendMessage(HttpMethod.Put,
          PATH, new BackupTasksUpdateDatabaseScheduleRequest(request, isDefaultSchedule, id));

        var json = await httpResponse.Content.ReadAsStringAsync();
        return JsonConvert.DeserializeObject<DatabaseScheduleAPI>(json);
      });
    }

    public async Task DeleteDatabaseSchedule(Guid id)
    {
      await RequestWithReAuthorization(async () =>
      {
        // Always the general path. PostgreSQL schedules are deleted through
        // DeletePostgeSqlDbSchedule, because this method has no schedule type to choose by.
        string PATH = $"backup/database-backup/schedules/{id}";
        await SendMessage(HttpMethod.Delete, PATH, new object());
      });
    }

    public async Task DeletePostgeSqlDbSchedule(Guid id)
    {
      await RequestWithReAuthorization(async () =>
      {
        // Same shape as the general delete, but under the PostgreSQL schedules path.
        string PATH = $"backup/database-backup/postgre-sql-backup/schedules/{id}";
        await SendMessage(HttpMethod.Delete, PATH, new object());
      });
    }

    /// <summary>
    /// Only PostgresSchedule maps to the PostgreSQL path; every other type uses the
    /// general path.
    /// </summary>
    private static string CreatePathForDatabaseScheduleAction(ScheduleType scheduleType)
    {
      return (scheduleType == ScheduleType.PostgresSchedule)
        ? "backup/database-backup/postgre-sql-backup/schedules"
        : "backup/database-backup/schedules";
    }
  }
}
