/*
 * Serves file-backup requests by combining backup records from the synchronization database with
 * data from the schedule service and the file-backup director. Read methods turn each stored
 * backup into a response holding its file name, its newest occurrence end time and its schedule's
 * next run time. Create methods build parameter objects from the request and pass wrapped local
 * paths to FileBackupsDirector. Removal disables backups through the director. Immediate runs call
 * the synchronization manager with each record's local path. All collaborators are injected, and
 * the logger is taken from the logged-user context at construction.
 */
using System;
using System.Collections.Generic;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.ApiContracts.ApiResponses;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.HighLevelLogic;
using CoreStructure.HighLevelLogic.Schedules;
using HighLevel.Managers.Exceptions;
using GarraNia.Paths;
using NLog;
using Helpers;
using CoreStructure.HighLevel;
using CoreStructure.HighLevel.BGSynchronizationManagement;

namespace HighLevel.Managers.FilesBackupsServices
{
    public class BackupsManager : IBackupsManager
    {
        private readonly ILoggedUserContext _loggedUserContext;
        private readonly ISynchronizationDatabase _synchronizationDatabase;
        private readonly ISynchronizationManager _synchronizationManager;
        private readonly FileBackupsDirector _fileBackupsDirector;
        private readonly IScheduleService _scheduleService;

        private readonly ILogger _logger;

        public BackupsManager(
            ILoggedUserContext loggedUserContext,
            ISynchronizationDatabase synchronizationDatabase,
            FileBackupsDirector fileBackupsDirector,
            ISynchronizationManager synchronizationManager,
            IScheduleService scheduleService)
        {
            _loggedUserContext = loggedUserContext;
            _synchronizationDatabase = synchronizationDatabase;
            _fileBackupsDirector = fileBackupsDirector;
            _synchronizationManager = synchronizationManager;
            _scheduleService = scheduleService;

            _logger = _loggedUserContext.GetLogger();
        }

        public FileBackupResponse GetFileBackup(int backupId, string profileHash)
        {
            var fileBackup = _synchronizationDatabase.GetFilesBackup(backupId);
            if (fileBackup == null)
            {
                // A missing record is reported as NotFoundException, not as a null response.
                throw new NotFoundException();
            }

            // RemoteId is nullable, so a backup without one is looked up with id 0; when no
            // occurrence is found, LastBackupDate stays null.
            var lastOccurence = _synchronizationDatabase.GetNewestBackupOccurenceByBackupId(fileBackup.RemoteId.GetValueOrDefault());

            // The next run time comes from the schedule linked to the record, not from past
            // occurrences.
            var nextBackupTime = _scheduleService.GetScheduleNextRunTime(fileBackup.IdSchedule);
            return new FileBackupResponse
            {
                Id = fileBackup.Id,
                BackupRemoteId = fileBackup.RemoteId,
                FileName = fileBackup.LocalPath.GetFileName(),
                LastBackupDate = lastOccurence?.EndTime,
                NextBackupDate = nextBackupTime
            };
        }

        public FileBackupsResponse GetFileBackups(string profileHash)
        {
            var fileBackups = _synchronizationDatabase.GetFilesBackups();
            // Only a null result counts as not found; an empty collection yields a response with
            // an empty Backups list.
            if (fileBackups == null)
            {
                throw new NotFoundException();
            }

            var result = new FileBackupsResponse();
            foreach (var fileBackup in fileBackups)
            {
                // Each backup costs one occurrence query and one schedule query, so the work grows
                // with the number of backups.
                var lastOccurence = _synchronizationDatabase.GetNewestBackupOccurenceByBackupId(fileBackup.RemoteId.GetValueOrDefault());
                var nextBackupTime = _scheduleService.GetScheduleNextRunTime(fileBackup.IdSchedule);

                result.Backups.Add(new FileBackupResponse
                {
                    Id = fileBackup.Id,
                    BackupRemoteId = fileBackup.RemoteId,
                    FileName = fileBackup.LocalPath.GetFileName(),
                    LastBackupDate = lastOccurence?.EndTime,
                    NextBackupDate = nextBackupTime
                });
            }

            return result;
        }

        /// <summary>
        /// The encryption flag maps true to Full and false to None. ForceVSS is set to true for
        /// every backup created here, whatever the request says.
        /// </summary>
        public void AddFileBackup(AddFileBackupRequest request)
        {
            //add files backup tasks
            var parameters = new NewFilesBackupParams
            {
                CompressPackages = request.Compression,
                EncryptionType = request.Encryption ? CoreStructure.FunctionalSubsystems.Crypt.EncryptionType.Full : CoreStructure.FunctionalSubsystems.Crypt.EncryptionType.None,
                FilterId = request.FilterId,
                ForceVSS = true,
                ScheduleId = request.ScheduleId
            };

            // Paths that fail to wrap are logged and dropped, so tasks are added only for the
            // paths that converted.
            _fileBackupsDirector.AddFilesBackupTasks(request.ParentId, parameters, ConvertToLocalPaths(request.LocalPaths, _loggedUserContext.GetLogger()));
        }

        public void RemoveFileBackup(RemoveFileBackupRequest request)
        {
            // The ids are passed as given, and the backups are disabled rather than deleted.
            _fileBackupsDirector.DisableBackup(request.BackupIds);
        }
        public void PerformFileBackup(List<long> backupIds)
        {
            var backupTasks = _synchronizationDatabase.GetFilesBackups(backupIds);
            foreach (var backupTask in backupTasks)
            {
                // SynchronizeNow is called once for each returned record, in the order the
                // database returns them.
                _synchronizationManager.SynchronizeNow(backupTask.LocalPath);
            }
        }

        public void AddNetworkLocationBackup(AddNetworkLocationBackupRequest request)
        {
            //add network backup
            var parameters = new NewNetworkLocationBackupParams(
                request.Encryption ? CoreStructure.FunctionalSubsystems.Crypt.EncryptionType.Full : CoreStructure.FunctionalSubsystems.Crypt.EncryptionType.None,
                request.Compression,
                true,
                request.ScheduleId,
                request.FilterId,
                true,
                request.UseCredentials,
                request.UserName,
                request.Password);


            // The single path is wrapped directly here, so a wrapping failure reaches the caller
            // instead of being logged and skipped.
            _fileBackupsDirector.AddNetworkLocationBackupTask(request.ParentId, IBardLocalPath.Wrap(request.LocalPath, _loggedUserContext.GetLogger()), parameters);
        }

        /// <summary>
        /// Wraps each root string and returns only those that wrap successfully, in input order.
        /// For example, three roots with one invalid give an array of two, and if every root fails
        /// the result is an empty array.
        /// </summary>
        static IBardLocalPath[] ConvertToLocalPaths(string[] roots, ILogger logger)
        {
            var localRoots = new List<IBardLocalPath>();
            foreach (var root in roots)
            {
                try
                {
                    localRoots.Add(IBardLocalPath.Wrap(root, logger));
                }
                catch (Exception ex)
                {
                    // The failure is logged and the loop moves on to the next root, so one bad
                    // path does not stop the others.
                    logger.Error(ex);
                }
            }

            return localRoots.ToArray();
        }
    }
}
