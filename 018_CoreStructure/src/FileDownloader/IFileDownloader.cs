/*
 * Fetches a file by id from the configured Url into a download path, with a flag telling whether
 * the file is encrypted. Progress is reported through ProgressComplete.
 */
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace CoreStructure.FileDownloader
{
    public interface IFileDownloader
    {
        string Url { get; set; }

        Task<string> GetFileAsync(long fileId, CancellationToken cancellationToken, string downloadPath, bool isEncrypted);
        event PercentCompleteEventHandler ProgressComplete;
    }
}
