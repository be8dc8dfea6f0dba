/*
 * Wraps the Public API endpoints a logged-in client uses for files, sharing, versions, settings
 * and device state, one method per call. Each method builds a relative path and, where needed, an
 * anonymous object as body. It sends both through the base class's SendMessage inside
 * RequestWithReAuthorization, then maps the reply. Most replies go through
 * PublicApiResponseValidator, which turns failure codes into exceptions or, for typed reads, a 404
 * into null. A few methods parse the JSON directly or check the status code themselves.
 * FolderCreated is used here under the alias RemoteFile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using IHttpClientFactory = System.Net.Http.IHttpClientFactory;
using System.Threading.Tasks;
using Communication.Communication;
using Communication.Exceptions;
using Communication.FilesJavaMicroService.Responses;
using Communication.FilesMicroService.Responses;
using Communication.PublicApi.Exceptions;
using Communication.PublicApi.Responses;
using Communication.SpringApi.Responses;
using CoreStructure.HighLevelLogic.RestoreFiles;
using Helpers;
using Newtonsoft.Json.Linq;
using NLog;

using RemoteFile = Communication.PublicApi.Responses.FolderCreated;

namespace Communication.PublicApi
{
    public class PublicApiClient : LoggedUserHttpClientBase
    {
        /// <summary>
        /// The base class is given AddressName.PublicApi; GetToken is the only method here that
        /// passes its own Uri instead.
        /// </summary>
        protected override AddressName AddressName => AddressName.PublicApi;

        /// <summary>
        /// Kept as well as passed to the base, so GetToken can resolve the events address and
        /// GetServerAddressing can return this same instance.
        /// </summary>
        private ILoggedServersAddressing LoggedServersAddressing { get; }

        public PublicApiClient(
            ILoggedServersAddressing loggedServersAddressing,
            IUserSessionMaintainer sessionMaintainer,
            IHttpClientFactory httpClientFactory,
            NLog.ILogger logger
        )
            : base(logger, sessionMaintainer, loggedServersAddressing, httpClientFactory)
        {
            LoggedServersAddressing = loggedServersAddressing;
        }

        /// <summary>
        /// Posts to files/{parentId}/children. For example, AddNewFolder("Docs", 42) sends
        /// {name:"Docs", damaged:false, folder:true, fileSize:0} to files/42/children. A non-folder
        /// entry uses the same call, with folder set to false and a fileSize.
        /// </summary>
        public async Task<RemoteFile> AddNewFolder(string fileName, long parentId, bool damaged = false, bool folder = true,
            long fileSize = 0) =>
            await RequestWithReAuthorization(async () =>
            {
                var urlPath = $"files/{parentId}/children";
                var body = new { name = fileName, damaged = damaged, folder = folder, fileSize = fileSize };
                HttpResponseMessage response = await SendMessage(HttpMethod.Post, urlPath, body);
                // The reply is parsed directly as JSON into FolderCreated rather than through
                // PublicApiResponseValidator.
                JObject responseJson = JObject.Parse(await response.Content.ReadAsStringAsync());
                return responseJson.ToObject<RemoteFile>();
            });

        public async Task ChangeVersionControl(long[] fileIds, bool newStatus)
        {
            var urlPath = "storage/personal/files/versions/enable";
            await RequestWithReAuthorization(async () =>
            {
                var body = new { fileIds, newStatus };
                HttpResponseMessage response = await SendMessage(HttpMethod.Post, urlPath, body);
                // The status is checked here instead of through the validator, so any failure, 401
                // included, surfaces as HttpRequestException carrying the status code.
                if (!response.IsSuccessStatusCode)
                {
                    throw new HttpRequestException($"StatusCode: {response.StatusCode}");
                }
            });
        }

        /// <summary>
        /// Sends forceDelete taken from force; RemoveElement posts to the same endpoint with
        /// forceDelete fixed to false.
        /// </summary>
        public async Task DeleteFilesOrFolders(long[] fileIds, bool force) =>
            await RequestWithReAuthorization(async () =>
            {
                var urlPath = "files/delete";
                var body = new { fileIds, forceDelete = force };
                HttpResponseMessage response = await SendMessage(HttpMethod.Post, urlPath, body);

                // The void Validate has no 404 case, so a missing file raises
                // UnexpectedErrorException rather than returning quietly.
                PublicApiResponseValidator.Validate(response);
            });

        /// <summary>
        /// The link-sharing path serves four verbs in this class: GET reads the link, POST creates
        /// it, PATCH changes expiry and password, and DELETE removes it.
        /// </summary>
        public async Task DeleteSharedLinkOutside(long fileId) =>
            await RequestWithReAuthorization(async () =>
            {
                var urlPath = $"storage/personal/files/{fileId}/link-sharing";
                var body = new { };
                HttpResponseMessage response = await SendMessage(HttpMethod.Delete, urlPath, body);
                // Any non-success status throws a plain Exception naming the code.
                if (!response.IsSuccessStatusCode)
                {
                    throw new Exception("Status code is invalid: " + response.StatusCode);
                }
            });

        /// <summary>
        /// GetBasicFileListing, GetFileEncryption and GetFileName all read the same basic-listing
        /// endpoint; this one maps the whole object, while the other two pick out one JSON key.
        /// </summary>
        public async Task<BasicListing> GetBasicFileListing(long fileId) =>
            await RequestWithReAuthorization(async () =>
            {
                var urlPath = $"storage/personal/files/{fileId}/basic-listing";

                HttpResponseMessage response = await SendMessage(urlPath);
                JObject responseJson = JObject.Parse(await response.Content.ReadAsStringAsync());
                return responseJson.ToObject<BasicListing>();
            });

        public async Task<FilePropertiesResponse> GetFileDetails(long id) =>
            await RequestWithReAuthorization(async () =>
            {
                string urlPath = $"storage/personal/files/{id}/properties";

                HttpResponseMessage response = await SendMessage(urlPath);
                // Through the typed validator, a 404 returns null rather than throwing.
                return await PublicApiResponseValidator.Validate<FilePropertiesResponse>(response);
            });

        public async Task<bool> GetFileEncryption(long fileId) =>
            await RequestWithReAuthorization(async () =>
            {
                var urlPath = $"storage/personal/files/{fileId}/basic-listing";

                HttpResponseMessage response = await SendMessage(urlPath);
                JObject responseJson = JObject.Parse(await response.Content.ReadAsStringAsync());
                // The JObject indexer yields null for a missing key, and calling ToObject on that
                // null throws, so a reply without encrypted does not come back as false.
                bool encrypted = responseJson["encrypted"].ToObject<bool>();

                return encrypted;
            });

        public async Task<long> GetFileId(string filePath) =>
            await RequestWithReAuthorization(async () =>
            {
                var urlPath = "storage/personal/get-file-id";
                // Strips one trailing slash: Remove cuts from the last slash to the end, which is
                // only that slash. "/Docs/Work/" becomes "/Docs/Work", "/" becomes an empty
                // string, and "/a//" becomes "/a/".
                var body = new { fileSystemPath = filePath.EndsWith("/") ? filePath.Remove(filePath.LastIndexOf('/')) : filePath };
                HttpResponseMessage response = await SendMessage(HttpMethod.Post, urlPath, body);
                JObject responseJson = JObject.Parse(await response.Content.ReadAsStringAsync());
                // Only the fileId field is read, through the private FileIdMap.
                return responseJson.ToObject<FileIdMap>().FileId;
            });

        public async Task<string> GetFileName(long fileId) =>
            await RequestWithReAuthorization(async () =>
            {
                var urlPath = $"storage/personal/files/{fileId}/basic-listing";
                HttpResponseMessage response = await SendMessage(urlPath);
                JObject responseJson = JObject.Parse(await response.Content.ReadAsStringAsync());
                // ToString gives the name token's text; a missing name key makes the indexer
                // return null, and this line then throws.
                var fileName = responseJson["name"].ToString();
                return fileName;
            });

        public async Task<PathResponse[]> GetFilePath(long fileId)
        {
            // Id 0 returns an empty array with no request, while a 404 from the server returns
            // null through the validator, so callers can get either empty result.
            if (fileId == 0) { return new PathResponse[0]; }

            // The {0} interpolates the literal 0, giving for example storage/files/7/path-from/0;
            // the overload below puts appDataId in that place.
            var urlPath = $"storage/files/{fileId}/path-from/{0}";

            return await RequestWithReAuthorization(async () =>
            {
                HttpResponseMessage response = await SendMessage(urlPath);
                return await PublicApiResponseValidator.Validate<PathResponse[]>(response);
            });
        }

        public async Task<PathResponse[]> GetFilePath(long fileId, long appDataId)
        {
            // Same flow as the one-argument form, but the path is measured from appDataId; fileId
            // 0 still returns an empty array without a request.
            if (fileId == 0) { return new PathResponse[0]; }

            var urlPath = $"storage/files/{fileId}/path-from/{appDataId}";

            return await RequestWithReAuthorization(async () =>
            {
                HttpResponseMessage response = await SendMessage(urlPath);
                return await PublicApiResponseValidator.Validate<PathResponse[]>(response);
            });
        }

        /// <summary>
        /// Returns the addressing instance passed to the constructor.
        /// </summary>
        public ILoggedServersAddressing GetServerAddressing()
        {
            return LoggedServersAddressing;
        }

        public async Task<ShareOutsideResponse> GetSharedFileOutside(long fileId) =>
            await RequestWithReAuthorization(async () =>
            {
                var urlPath = $"storage/personal/files/{fileId}/link-sharing";

                HttpResponseMessage response = await SendMessage(urlPath);

                return await PublicApiResponseValidator.Validate<ShareOutsideResponse>(response);
            });

        /// <summary>
        /// Reads the children of parentId from the children/optima endpoint as an ErpItemList; a
        /// 404 yields null.
        /// </summary>
        public async Task<ErpItemList> GetSubFileInfo(long parentId) =>
            await RequestWithReAuthorization(async () =>
            {
                string urlPath = $"storage/personal/files/{parentId}/children/optima";

                HttpResponseMessage response = await SendMessage(urlPath);
                return await PublicApiResponseValidator.Validate<ErpItemList>(response);
            });

        public async Task<ISocketIoInfo> GetToken() =>
            await RequestWithReAuthorization(async () =>
            {
                // Posts an empty object to events-tokens/create with a Uri built from the current
                // Events address, so this request targets that server rather than the Public API
                // one.
                HttpResponseMessage response = await SendMessage(
                    HttpMethod.Post, 
                    "events-tokens/create",
                    new object(),
                    new Uri(LoggedServersAddressing.GetCurrentAddress(AddressName.Events))
                );
                // The reply is read as SocketIoInfo and returned as ISocketIoInfo; a 403 becomes
                // EventsForbiddenException.
                return await PublicApiResponseValidator.Validate<SocketIoInfo>(response);
            });

        /// <summary>
        /// GetTreeItems and GetTreeItemsFromFiles differ only in endpoint, file-versions versus
        /// personal; both post {fileIds} through the private helper below.
        /// </summary>
        public async Task<FilesTree> GetTreeItems(List<long> fileIds) =>
            await GetTreeItems(fileIds, "storage/file-versions/get-tree-items");

        public async Task<FilesTree> GetTreeItemsFromFiles(List<long> fileIds) =>
            await GetTreeItems(fileIds, "storage/personal/get-tree-items");

        private async Task<FilesTree> GetTreeItems(List<long> fileIds, string path) =>
            await RequestWithReAuthorization(async () =>
            {
                var body = new { fileIds };
                HttpResponseMessage response = await SendMessage(HttpMethod.Post, path, body);

                return await PublicApiResponseValidator.Validate<FilesTree>(response);
            });

        public async Task ModifySharedFileOutside(
            long fileId, string expirationDate, string password) =>
            await RequestWithReAuthorization(async () =>
            {
                var urlPath = $"storage/personal/files/{fileId}/link-sharing";

                object body = new { expirationDate, password };
                // PATCH is built from its method name; only expirationDate and password are sent,
                // as the given strings.
                await SendMessage(new HttpMethod("PATCH"), urlPath, body);
            });

        public async Task RemoveElement(List<long> remoteIds)
        {
            await RequestWithReAuthorization(async () =>
            {
                var urlPath = "files/delete";

                // Same endpoint and body shape as DeleteFilesOrFolders, with the list serialized
                // under fileIds and forceDelete always false.
                var body = new { fileIds = remoteIds, forceDelete = false };
                HttpResponseMessage response = await SendMessage(HttpMethod.Post, urlPath, body);

                PublicApiResponseValidator.Validate(response);
            });
        }

        public async Task<InternalShareResponse> ShareFileInternal(
            long fileId, bool writePrivilege, string message, bool skipNotification, string[] usernames) =>
            await RequestWithReAuthorization(async () =>
            {
                var urlPath = $"storage/files/{fileId}/internal-sharing";
                // The usernames array is sent under the JSON key logins.
                var body = new { writePrivilege, message, skipNotification, logins = usernames };
                HttpResponseMessage response = await SendMessage(HttpMethod.Post, urlPath, body);

                return await PublicApiResponseValidator.Validate<InternalShareResponse>(response);
            });

        public async Task<string> ShareFileOutside(long fileId) =>
            await RequestWithReAuthorization(async () =>
            {
                var urlPath = $"storage/personal/files/{fileId}/link-sharing";
                var body = new { };
                HttpResponseMessage response = await SendMessage(HttpMethod.Post, urlPath, body);

                ShareResponse result = await PublicApiResponseValidator.Validate<ShareResponse>(response);

                // Only the SharingLink field of the validated reply is returned.
                return result.SharingLink;
            });

        /// <summary>
        /// Removes one user login's share of fileId, sending an empty object as the body.
        /// </summary>
        public async Task UnshareFileInternal(long fileId, string userLogin) =>
            await RequestWithReAuthorization(async () =>
            {
                var urlPath = $"storage/files/{fileId}/internal-sharing/users/{userLogin}/share";

                var body = new { };
                await SendMessage(HttpMethod.Delete, urlPath, body);
            });

        /// <summary>
        /// Sent as the lowercase enum name, e.g. a value named Online is sent as "online".
        /// Fire-and-forget: the request is not awaited.
        /// </summary>
        public void UpdateDeviceStatus(DeviceStatus deviceStatus)
        {
            RequestWithReAuthorization(async () =>
            {
                var body = new { status = deviceStatus.ToString().ToLower() };
                // Sends a PUT to device-state; since the caller does not await, an exception from
                // Validate stays on the returned task and never reaches the caller.
                HttpResponseMessage response = await SendMessage(HttpMethod.Put, "device-state", body);

                PublicApiResponseValidator.Validate(response);
            });
        }

        /// <summary>
        /// Reads settings/hard-delete-days; a 404 gives null rather than a response with zero days.
        /// </summary>
        public async Task<HardDeleteDaysResponse> GetHardDeleteDays() =>
            await RequestWithReAuthorization(async () =>
            {
                string path = "settings/hard-delete-days";

                HttpResponseMessage response = await SendMessage(path);

                return await PublicApiResponseValidator.Validate<HardDeleteDaysResponse>(response);
            });

        /// <summary>
        /// Private shape for the get-file-id reply; only GetFileId uses it.
        /// </summary>
        private class FileIdMap
        {
            public long FileId { get; set; }
        }
    }
}
