/*
 * Turns storage element listings into simple folder and file models, and fetches storage metadata
 * from the public API for the logged-in user. RemoteServiceClient wraps each call in
 * RequestWithReAuthorization with two re-auth tries. It hands each response to
 * PublicApiResponseValidator to produce the typed result. RemoteElementParser then splits an
 * ElementResponse's children into RemoteFile and RemoteDirectory entries, going only one level
 * deep.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using IHttpClientFactory = System.Net.Http.IHttpClientFactory;
using System.Threading.Tasks;
using Communication.Communication;
using Communication.FilesMicroService.Requests;
using Communication.FilesMicroService.Responses;
using Communication.PublicApi;
using Helpers;
using Microsoft.Extensions.Http;
using NLog;

namespace Communication.FilesMicroService;

public class RemoteDirectory
{
    public long ElementId { get; set; }
    public long? ElementParentId { get; set; }
    public string Name { get; set; }
    public bool IsDamaged { get; set; }

    /// <summary>
    /// Files and SubDirectories are fields initialised to empty lists, so a RemoteDirectory created
    /// without an initializer never starts with null lists.
    /// </summary>
    public List<RemoteFile> Files = new List<RemoteFile>();

    public List<RemoteDirectory> SubDirectories = new List<RemoteDirectory>();
    public long Revision { get; set; }
}

public class RemoteElementParser
{
    private RemoteFile MapToRemoteFile(ElementResponse element)
    {
        return new RemoteFile
        {
            ElementId = element.ElementId,
            IsDamaged = element.Damaged,
            Revision = element.Revision,
            Name = element.Name
        };
    }
    /// <summary>
    /// Child folders are mapped without their own children. A directory built by GetRemoteDirectory
    /// therefore holds subdirectories whose Files and SubDirectories lists are empty.
    /// </summary>
    private RemoteDirectory MapToRemoteDirectory(ElementResponse element)
    {
        return new RemoteDirectory()
        {
            ElementId = element.ElementId,
            IsDamaged = element.Damaged,
            Revision = element.Revision,
            Name = element.Name,
            Files = new List<RemoteFile>(),
            SubDirectories = new List<RemoteDirectory>()
        };
    }

    /// <summary>
    /// Returns null when the element is not a folder. For example, a folder whose children are the
    /// file a.txt and the folder docs yields Files [a.txt] and SubDirectories [docs], and docs
    /// holds no entries.
    /// </summary>
    public RemoteDirectory? GetRemoteDirectory(ElementResponse element)
    {
        if (!element.IsFolder)
            return null;
        
        return new RemoteDirectory()
        {
            ElementId = element.ElementId,
            IsDamaged = element.Damaged,
            Revision = element.Revision,
            Name = element.Name,
            Files = element.Children
                            .Where(x => !x.IsFolder)
                            .Select(MapToRemoteFile).ToList(),
            SubDirectories = element.Children
                            .Where(x => x.IsFolder)
                            .Select(MapToRemoteDirectory).ToList()
        };
    }
}

public class RemoteFile
{
    public long ElementId { get; set; }
    public long? ElementParentId { get; set; }
    public string Name { get; set; }
    public bool IsDamaged { get; set; }
    public long Revision { get; set; }
}

public class RemoteServiceClient : LoggedUserHttpClientBase, IRemoteServiceClient
{
    protected override AddressName AddressName => AddressName.PublicApi;

    public RemoteServiceClient(IUserSessionMaintainer sessionMaintainer, ILoggedServersAddressing loggedServersAddressing, IHttpClientFactory httpClientFactory, ILogger logger)
        : base(logger, sessionMaintainer, loggedServersAddressing, httpClientFactory)
    {
    }
    
    public async Task<SpecialFoldersResponse> GetSpecialFolders()
    {
        return await RequestWithReAuthorization<SpecialFoldersResponse>(async () =>
        {
            var response = await SendMessage($"storage/personal/special-folders");

            return await PublicApiResponseValidator.Validate<SpecialFoldersResponse>(response);
        }, reAuthTries: 2);
    }

    public async Task<AppDataResponse> GetAppDataFolderId()
    {
        return await RequestWithReAuthorization<AppDataResponse>(async () =>
        {
            var response = await SendMessage($"storage/personal/files/appdata/id");

            return await PublicApiResponseValidator.Validate<AppDataResponse>(response);
        }, reAuthTries: 2);
    }

    public async Task<FilesRevisionsResponse> CheckRevisions(FilesRevisionsRequest request)
    {
        return await RequestWithReAuthorization<FilesRevisionsResponse>(async () =>
        {
            // Posts the revision list to get-revision-differences and returns the validated
            // FilesRevisionsResponse.
            var response = await SendMessage(HttpMethod.Post, $"storage/personal/get-revision-differences", request);

            return await PublicApiResponseValidator.Validate<FilesRevisionsResponse>(response);
        }, reAuthTries: 2);
    }

    public async Task<ElementResponse> GetElementInformation(long elementId)
    {
        return await RequestWithReAuthorization<ElementResponse>(async () =>
        {
            var path = $"storage/personal/files/{elementId}/basic-listing";
            var response = await SendMessage(path);
            // A 404 is checked before validation and becomes an ElementResponse with NotExist set,
            // so callers test NotExist instead of handling an error. Every other status goes
            // through the validator.
            if (response.StatusCode == HttpStatusCode.NotFound)
            {
                return new ElementResponse(true);
            }
            return await PublicApiResponseValidator.Validate<ElementResponse>(response);
        }, reAuthTries: 2);
    }
}
