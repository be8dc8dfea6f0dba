/*
 * Calls the WWWApi endpoints for a logged-in user through LoggedUserHttpClientBase. Every method
 * wraps its work in RequestWithReAuthorization with a second argument of 2. Inside, it builds a
 * relative path, sends it with SendMessage, and passes the response to ResponseValidator, which
 * throws a mapped exception on a failure status. Getters return the Params payload of the
 * SpringApiResponse envelope. The update methods send a PUT with a body and only check the result.
 */
using System.Net.Http;
using IHttpClientFactory = System.Net.Http.IHttpClientFactory;
using System.Threading.Tasks;
using Communication.Communication;
using Communication.SpringApi.Responses;
using Helpers;
using NLog;

namespace Communication.SpringApi
{
	public class SpringApiClient : LoggedUserHttpClientBase
	{
		public SpringApiClient(ILoggedServersAddressing loggedServersAddressing, IUserSessionMaintainer sessionMaintainer, IHttpClientFactory httpClientFactory, ILogger logger) :
			base(logger, sessionMaintainer, loggedServersAddressing, httpClientFactory)
		{
		}

		/// <summary>
		/// The same address name RidProvider passes to its base.
		/// </summary>
		protected override AddressName AddressName => AddressName.WWWApi;

		/// <summary>
		/// machineSid is put into the query string as given, with no URL encoding.
		/// </summary>
		public async Task<DatabaseBackups> GetDatabasesBackups(string machineSid)
		{
			return await RequestWithReAuthorization(async () =>
			{
				string path = $"backup-tasks/databases?sid={machineSid}";
				var responseMessage = await SendMessage(path);
				var remoteAccessResponse = await ResponseValidator.Validate<DatabaseBackups>(responseMessage);
				return remoteAccessResponse.Params;
			}, 2);
		}

		/// <summary>
		/// Sends the same request as IsFileVersioned; both return the full VersionedResponse.
		/// </summary>
		public async Task<VersionedResponse> GetFileVersions(long fileId)
		{
			var urlPath = $"versions/{fileId}";
			return await RequestWithReAuthorization(async () =>
			{
				var response = await SendMessage(urlPath);
				var r = await ResponseValidator.Validate<VersionedResponse>(response);
				return r.Params;
			}, 2);
		}

		public async Task<GroupResponse> GetUserGroups(string user, char[] password)
		{
			var urlPath = "account/groups";
			return await RequestWithReAuthorization(async () =>
			{
				var response = await SendMessage(urlPath);
				var r = await ResponseValidator.Validate<GroupResponse>(response);
				return r.Params;
			}, 2);
		}

		/// <summary>
		/// Callers read Versioned from the result; the Versions array comes back as well.
		/// </summary>
		public async Task<VersionedResponse> IsFileVersioned(long fileId)
		{
			var urlPath = $"versions/{fileId}";
			return await RequestWithReAuthorization(async () =>
			{
				var response = await SendMessage(urlPath);
				var r = await ResponseValidator.Validate<VersionedResponse>(response);
				return r.Params;
			}, 2);
		}

		/// <summary>
		/// The query is built from whichever id strings are non-null. Both set gives
		/// fileIds=…&amp;databaseIds=…; only databasesIds gives databaseIds=…; only filesIds gives
		/// fileIds=…. For example, "1,2" and null yields /backup-tasks/schedule?fileIds=1,2. If
		/// both are null, the second branch runs and sends an empty databaseIds value.
		/// </summary>
		public async Task<BackupScheduleSetting> GetSchedules(string filesIds, string databasesIds)
		{
			return await RequestWithReAuthorization(async () =>
			{
				string path = string.Empty;

				if (filesIds != null && databasesIds != null)
				{
					path = "/backup-tasks/schedule?fileIds=" + filesIds + "&databaseIds=" + databasesIds;
				}
				else if (filesIds == null)
				{
					path = "/backup-tasks/schedule?databaseIds=" + databasesIds;
				}
				else
				{
					path = "/backup-tasks/schedule?fileIds=" + filesIds;
				}

				var response = await SendMessage(path);
				var schedulesResponse = await ResponseValidator.Validate<BackupScheduleSetting>(response);
				return schedulesResponse.Params;
			}, 2);
		}

		/// <summary>
		/// Builds the same query as GetSchedules from the args' FileIds and DatabaseIds, with the
		/// same null rules. It then PUTs a body holding the schedule name and
		/// WindowsPrincipalHelper.MachineSid.
		/// </summary>
		public async Task UpdateBackupSchedule(IScheduleUpdateArgs scheduleUpdateArgs)
		{
			await RequestWithReAuthorization(async () =>
			{
				var scheduleSetting = new UpdatedBackupScheduleSetting
				{
					ScheduleName = scheduleUpdateArgs.ScheduleName,
					ScheduleSid = WindowsPrincipalHelper.MachineSid,
				};

				string path = string.Empty;

				if (scheduleUpdateArgs.FileIds != null && scheduleUpdateArgs.DatabaseIds != null)
				{
					path = "/backup-tasks/schedule?fileIds=" + scheduleUpdateArgs.FileIds + "&databaseIds=" + scheduleUpdateArgs.DatabaseIds;
				}
				else if (scheduleUpdateArgs.FileIds == null)
				{
					path = "/backup-tasks/schedule?databaseIds=" + scheduleUpdateArgs.DatabaseIds;
				}
				else
				{
					path = "/backup-tasks/schedule?fileIds=" + scheduleUpdateArgs.FileIds;
				}

				var response = await SendMessage(HttpMethod.Put, path, scheduleSetting);
				// Only the status check matters here; the parsed envelope is discarded.
				await ResponseValidator.Validate<BackupScheduleSetting>(response);
			}, 2);
		}

		/// <summary>
		/// A success body without an info object makes the property chain throw
		/// NullReferenceException.
		/// </summary>
		public async Task<bool> GetRemoteAccess()
		{
			return await RequestWithReAuthorization(async () =>
			{
				string path = "settings/remote-access";
				var responseMessage = await SendMessage(path);
				var remoteAccessResponse = await ResponseValidator.Validate<RemoteAccess>(responseMessage);
				return remoteAccessResponse.Params.Info.AllowRemoteAccess;
			}, 2);
		}

		public async Task SetRemoteAccess(bool allowRemoteAccess)
		{
			await RequestWithReAuthorization(async () =>
			{
				// The anonymous type takes its member name from the variable, giving
				// allowRemoteAccess, the same name RemoteSettings maps.
				var body = new { allowRemoteAccess };
				string path = "settings/remote-access";
				var response = await SendMessage(HttpMethod.Put, path, body);
				// The non-generic Validate checks the status only and does not read the body on
				// success.
				await ResponseValidator.Validate(response);
			}, 2);
		}
	}
}
