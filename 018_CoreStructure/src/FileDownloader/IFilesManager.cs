/*
 * Deletes a list of file paths asynchronously and takes a cancellation token.
 */
using System.Threading.Tasks;
using System.Threading;
using System.Collections.Generic;

namespace CoreStructure.FileDownloader
{
    public interface IFilesManager
    {
        Task DeleteFiles(List<string> filesPaths, CancellationToken cancellationToken);
    }
}
