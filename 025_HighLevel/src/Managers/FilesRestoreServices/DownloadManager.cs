/*
 * Supports restoring files from backup by wrapping a public API client and a file downloader.
 * GetFilesTree asks the API for the tree of items belonging to one backup task. DownloadFile
 * fetches one file to a local path and forwards the downloader's progress events to the restore
 * progress handler while that download runs.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Communication.PublicApi;
using CoreStructure.FileDownloader;
using CoreStructure.HighLevelLogic.RestoreFiles;

namespace HighLevel.Managers.FilesRestoreServices
{
    public class DownloadManager : IDownloadManager
    {
        private readonly PublicApiClient _publicApiClient;
        private readonly IFileDownloader _fileDownloader;
        private readonly IFilesRestoreProgressHandler _progressHandler;

        public DownloadManager(PublicApiClient publicApiClient, IFileDownloader fileDownloader, IFilesRestoreProgressHandler progressHandler)
        {
            _publicApiClient = publicApiClient;
            _fileDownloader = fileDownloader;
            _progressHandler = progressHandler;
        }

        public async Task<FilesTree> GetFilesTree(long backupTaskId, CancellationToken cancellationToken)
        {
            // The single task id is wrapped in a one-element list because the API call takes a
            // list of task ids.
            return await _publicApiClient.GetTreeItems(new List<long> {backupTaskId});
        }

        public async Task DownloadFile(long fileId, string path, CancellationToken cancellationToken)
        {
            // The handler is attached just before the download and removed right after it, so
            // progress events reach it only around this call. Each call adds and removes its own
            // subscription.
            _fileDownloader.ProgressComplete += _progressHandler.DownloadFileProgressChanged;
            await _fileDownloader.GetFileAsync(fileId, cancellationToken, path, false);
            _fileDownloader.ProgressComplete -= _progressHandler.DownloadFileProgressChanged;
        }
    }
}
