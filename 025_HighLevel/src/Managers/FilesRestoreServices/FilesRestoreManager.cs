/*
 * Starts, cancels and cancels all file restore tasks by handing restore-specific delegates to the
 * base task manager, which tracks each task by Guid.
 */
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.FileDownloader;
using System;
using System.Threading.Tasks;
using Communication.PublicApi;
using CoreStructure.HighLevelLogic.RestoreFiles;
using CoreStructure.RestoreServices.RestoreState;
using NLog;

namespace HighLevel.Managers.FilesRestoreServices;

public class FilesRestoreManager : BaseFilesTaskManager, IFilesRestoreManager
{
    private readonly IFilesRestoreService _restoreService;
    
    public FilesRestoreManager(IFilesRestoreService restoreService, IRestoreProcessStateHandler restoreProcessStateHandler, ILogger logger) : base(restoreProcessStateHandler, logger)
    {
        _restoreService = restoreService;
    }
    
    public async Task<Guid> RunRestoreFilesTask(FilesRestoreRequest restoreRequest)
    {
        // The base receives the requested file ids, a work delegate running the restore service
        // with the task's Guid and cancellation token, and a delegate registering the request with
        // the restore state handler under that Guid.
        return await RunFileProcessTask(
            restoreRequest.FileIds,
            async (guid, token) => await _restoreService.RestoreFiles(restoreRequest, guid, token),
            async (fileIds, guid) => await restoreProcessStateHandler.AddNewFileProcess(restoreRequest, guid));
    }

    public bool CancelRestoreFilesTask(Guid restoreGuid)
    {
        return CancelTask(restoreGuid);
    }

    public void CancelAllRestoreTask()
    {
        CancelAllTasks();
    }
}
