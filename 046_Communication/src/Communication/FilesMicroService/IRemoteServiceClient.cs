/*
 * Three asynchronous reads from the remote files service: special folders, revision checks for a
 * request, and details of one element by long id.
 */
using System.Threading.Tasks;
using Communication.FilesMicroService.Requests;
using Communication.FilesMicroService.Responses;

namespace Communication.FilesMicroService
{
    public interface IRemoteServiceClient
    {
        Task<SpecialFoldersResponse> GetSpecialFolders();
        Task<FilesRevisionsResponse> CheckRevisions(FilesRevisionsRequest request);
        Task<ElementResponse> GetElementInformation(long elementId);
    }
}
