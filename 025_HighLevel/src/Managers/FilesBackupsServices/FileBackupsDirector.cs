/*
 * Creates, updates and disables file and network-share backups, each of which is a set of root
 * nodes grouped under a multi-file task. The add and update methods follow the same path for each
 * requested file. They wrap the path and open a source connection, apply the task's filter, record
 * the path as a root through SynchronizeToIBard, then set its schedule, filter, encryption and
 * credentials. Finally they register the root with the synchronization manager as one-way and map
 * it to a FileBackupResponse. Disabling removes each root from the database and the manager,
 * removes the remote task list entry and deletes the task record. All of this state lives in the
 * injected repositories.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using BaseStructures;
using CoreStructure;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.ApiContracts.ApiResponses;
using CoreStructure.Communication;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.CredentialsStore;
using CoreStructure.FunctionalSubsystems.Crypt;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.FunctionalSubsystems.LocalDBManagement;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.Exceptions;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.HighLevel.BGSynchronizationManagement.Enums;
using CoreStructure.HighLevel.Exceptions;
using CoreStructure.RemoteCommunication;
using CoreStructure.ServiceModels.FileBackup;
using HighLevel.Managers.Exceptions;
using HighLevel.Managers.FilesBackupsServices.Exceptions;
using GarraNia.Paths;
using NLog;
using RsyncCommunication.Exceptions;
using SynchDb;
using SynchDb.DomainReposities.FileBackup;
using SynchDb.DomainReposities.Filters;
using SynchDb.DomainReposities.Schedules;
using SynchDb.Models;
using Synchronization;
using Communication.BackupTasks;
using Unity;

namespace HighLevel.Managers.FilesBackupsServices
{
    public class FileBackupsDirector
    {
        private readonly ISynchronizationDatabase _synchronizationDatabase;
        private readonly ICredentialsStore _credentialsStore;
        private readonly ISynchronizationManager _synchronizationManager;
        private readonly ISourceAccessManager _sourceAccess;
        private readonly ISchedulesRepositoryFacade _scheduleFacade;
        private readonly ILogger _logger;
        /// <summary>
        /// Resolved by the Unity registration name "NewEachTimeNoTransaction"; every method except
        /// DisableBackup takes its database options from this provider.
        /// </summary>
        private readonly IDbOptionsProvider _dbContextProvider;
        /// <summary>
        /// Resolved by the registration name "OneContextOneTransaction"; DisableBackup creates one
        /// options object from it and shares it across every root removal and task deletion in the
        /// call.
        /// </summary>
        private readonly IDbOptionsProvider _oneContextOneTransactionOptionsProvider;
        /// <summary>
        /// A non-null monitor for a task id makes DisableBackup refuse to touch that task.
        /// </summary>
        private readonly IFileBackupMonitorProvider _fileBackupMonitorProvider;
        private readonly IMultiFileTaskRepository _multiFileTaskRepository;
        private readonly IFiltersRepository _filtersRepository;
        private readonly IRootNodesRepository _rootNodesRepository;
        private readonly IBackupTasksClient _backupTasksClient;

        public FileBackupsDirector(ICredentialsStore credentialsStore,
            ILogger logger,
            ISynchronizationManager synchronizationManager,
            ISourceAccessManager sourceAccess,
            ISynchronizationDatabase synchronizationDatabase,
            [Dependency("NewEachTimeNoTransaction")] IDbOptionsProvider dbContextProvider,
            [Dependency("OneContextOneTransaction")] IDbOptionsProvider oneContextOneTransactionOptionsProvider,
            IFileBackupMonitorProvider fileBackupMonitorProvider,
            IFiltersRepository filtersRepository,
            IMultiFileTaskRepository multiFileTaskRepository,
            IRootNodesRepository rootNodesRepository, 
            ISchedulesRepositoryFacade scheduleFacade,
            IBackupTasksClient backupTasksClient)
        {
            _credentialsStore = credentialsStore;
            _logger = logger;
            _synchronizationManager = synchronizationManager;
            _sourceAccess = sourceAccess;
            _synchronizationDatabase = synchronizationDatabase;
            _dbContextProvider = dbContextProvider;
            _oneContextOneTransactionOptionsProvider = oneContextOneTransactionOptionsProvider;
            _fileBackupMonitorProvider = fileBackupMonitorProvider;
            _filtersRepository = filtersRepository;
            _multiFileTaskRepository = multiFileTaskRepository;
            _rootNodesRepository = rootNodesRepository;
            _scheduleFacade = scheduleFacade;
            _backupTasksClient = backupTasksClient;
        }

        /// <summary>
        /// Tasks are processed in list order and nothing is rolled back, so if a later id throws,
        /// the earlier tasks stay deleted. The isTaskCleanerDelete flag skips only the remote
        /// RemoveBackupTasks call; local roots and the task record are still removed.
        /// </summary>
        public async Task DisableBackup(List<long> multiFileTaskIds, bool isTaskCleanerDelete = false)
        {
            var dbOptions = _oneContextOneTransactionOptionsProvider.CreateOptions();
            foreach (var multiFileTaskId in multiFileTaskIds)
            {
                // The repository takes a list, so the single id is wrapped; SingleOrDefault yields
                // null for an unknown id, which becomes NotFoundException.
                var multiFileTask = (await _multiFileTaskRepository.GetFileTasksWithRelatedData(new List<long> { multiFileTaskId })).SingleOrDefault();
                if (multiFileTask == null) throw new NotFoundException();
                // This check runs before any root is disabled, so a running backup leaves its task
                // completely untouched.
                if (_fileBackupMonitorProvider.GetMonitor(multiFileTaskId) != null)
                {
                    throw new BackupCurrentlyRunningException();
                }
                 try
                 {
                     // Each root is disabled on its own; every exception is logged and swallowed,
                     // so one failing root does not stop the rest or block the task deletion
                     // below.
                     foreach (var backupRootNode in multiFileTask.RootNodes)
                     {
                         try
                         {
                             DisableRootBackup(backupRootNode, dbOptions);
                         }
                         catch (ElementNotFoundException ex)
                         {
                             _logger.Error(ex);
                         }
                         catch (System.Exception ex)
                         {
                             _logger.Error(ex);
                         }
                     }

                     // The remote entry is keyed by the task's ApiID, not by the local
                     // multiFileTaskId.
                     if (!isTaskCleanerDelete)
                         await _backupTasksClient.RemoveBackupTasks(new List<Guid> { multiFileTask.ApiID },
                             CancellationToken.None);

                     await _multiFileTaskRepository.DeleteMultiFileTask(dbOptions, multiFileTaskId);
                 }
                catch (BackendCommunicationException ex) when (ex.StatusCode == HttpStatusCode.NotFound)
                {
                    await _multiFileTaskRepository.DeleteMultiFileTask(dbOptions, multiFileTaskId);
                    throw new NotFoundException();
                }
            }
            
        }

        /// <summary>
        /// Returns responses only for files that passed the filter and produced a root. The list
        /// holds the files handled before any exception; an exception discards it by propagating.
        /// </summary>
        public List<FileBackupResponse> AddFilesBackupTasks(AddFileBackupRequest request, long multiFileTaskId, NewFilesBackupParams parameters)
        {             
            List<FileBackupResponse> total = new List<FileBackupResponse>();
            var dbOptions = _dbContextProvider.CreateOptions();
            IFileFilter filter = null;
            // With no FilterId every requested file is accepted; the filter is read from the
            // database once and reused for all files.
            if (parameters.FilterId != null)
                filter = _synchronizationDatabase.GetFilter(parameters.FilterId.Value, dbOptions);
            // Each SyncFiles entry pairs a root id (Key) with a local path string (Value); the Key
            // is handed to SynchronizeToIBard as rootId.
            foreach (var syncFile in parameters.SyncFiles)
            {
                var path = IBardLocalPath.Wrap(syncFile.Value, _logger);
                // One connection per file; the using block disposes it also when the filter causes
                // a continue.
                using (var connection = _sourceAccess.CreateConnection(path))
                {
                    // The filter judges both the path and the connection's info for it, so GetInfo
                    // is called only when a filter exists.
                    if (filter != null && !filter.Allow(path, connection.GetInfo(path)))
                    {
                        continue;
                    }
                    try
                    {
                        var succeeded = SynchronizeToIBard(syncFile.Key, request.ParentId, multiFileTaskId, path, parameters, connection, true);
                        if (!succeeded)
                            return total;
                        // The root is read back after SynchronizeToIBard so schedule and filter
                        // are set on the stored record. If the lookup returns null, nothing is
                        // registered and no response is added for that file.
                        var root = _synchronizationDatabase.GetRootNode(path, dbOptions);
                        if (root != null)
                        {
                            if(parameters.ScheduleId != null)
                                _synchronizationDatabase.SetSchedule(root, parameters.ScheduleId.Value, dbOptions);
                            if (parameters.FilterId != null)
                                _synchronizationDatabase.SetFilter(root, parameters.FilterId.Value, dbOptions);
                            // Registered as one-way only after the database row is complete, so
                            // the manager sees the final schedule and filter.
                            _synchronizationManager.AddSynchronizationRoot(path, true, SynchronizationType.OneWay);
                            total.Add(ConvertToFileBackupResponse(root));
                        }
                    }
                    catch (AddToSynchronizedDirectoryException ex)
                    {
                        _logger.Error(ex);
                        throw;
                    }
                    catch (OverwriteSynchronizedElementsException ex)
                    {
                        _logger.Error(ex);
                        throw;
                    }
                }
            }
            return total;
        }

        /// <summary>
        /// Unlike the add path, the filter comes from the task's stored filter and overwrites
        /// parameters.FilterId, which the caller will also see. Paths that are already roots are
        /// kept and only have their settings reapplied.
        /// </summary>
        public async Task<List<FileBackupResponse>> UpdateFilesBackupTasks(AddFileBackupRequest request, long multiFileTaskId,
            NewFilesBackupParams parameters)
        {
            List<FileBackupResponse> roots = new List<FileBackupResponse>();
            IFileFilter filter = null;
            var dbOptions = _dbContextProvider.CreateOptions();
            var filterFromDb = await _multiFileTaskRepository.GetFilterForMultiFileTask(dbOptions, multiFileTaskId);
            if (filterFromDb != null)
            {
                parameters.FilterId = filterFromDb.Id;
                filter = new FileFilter(filterFromDb);
            }
            foreach (var syncFile in parameters.SyncFiles)
            {
                var localPath = IBardLocalPath.Wrap(syncFile.Value, _logger);
                using (var connection = _sourceAccess.CreateConnection(localPath))
                {
                    try
                    {
                        // An existing root skips both the filter and SynchronizeToIBard, so
                        // tightening the task's filter never drops roots that already exist.
                        var synchRoot = _synchronizationDatabase.GetRootNode(localPath, dbOptions);
                        if (synchRoot == null)
                        {
                            if (filter != null && !filter.Allow(localPath, connection.GetInfo(localPath)))
                            {
                                continue;
                            }
                            // Here the manager registration happens before the root is read back,
                            // the reverse of the add path; the read-back then picks up the freshly
                            // inserted record.
                            var succeeded = SynchronizeToIBard(syncFile.Key, request.ParentId, multiFileTaskId, localPath, parameters, connection, true);
                            if (!succeeded)
                                return roots;
                            _synchronizationManager.AddSynchronizationRoot(localPath, true, SynchronizationType.OneWay);
                            synchRoot = _synchronizationDatabase.GetRootNode(localPath, dbOptions);

                        }
                        // Schedule, filter and encryption are written to both new and existing
                        // roots, so an update also overwrites values on roots that were not added
                        // in this call.
                        if (synchRoot != null)
                        {
                            if(parameters.ScheduleId != null)
                                _rootNodesRepository.SetSchedule(synchRoot, parameters.ScheduleId.Value, dbOptions);
                            if(parameters.FilterId != null)
                                _rootNodesRepository.SetFilter(synchRoot, parameters.FilterId.Value, dbOptions);
                            // Encryption is stored as a flag: NoEncryption gives 0 and any other
                            // EncryptionType gives 1.
                            if (parameters.EncryptionType == EncryptionType.NoEncryption)
                            {
                                _rootNodesRepository.UpdateEncryption(synchRoot, 0, dbOptions);
                            }
                            else
                            {
                                _rootNodesRepository.UpdateEncryption(synchRoot, 1, dbOptions);
                            }
                            roots.Add(ConvertToFileBackupResponse(synchRoot));
                        }
                    }
                    catch (AddToSynchronizedDirectoryException ex)
                    {
                        _logger.Error(ex);
                        throw;
                    }
                    catch (OverwriteSynchronizedElementsException ex)
                    {
                        _logger.Error(ex);
                        throw;
                    }
                }
            }
            return roots;
        }

        /// <summary>
        /// Opens its own database options for the schedule and filter lookups. root.IdSchedule must
        /// be set, because calling .Value on an empty nullable throws InvalidOperationException.
        /// </summary>
        private FileBackupResponse ConvertToFileBackupResponse(ISynchronizationRoot root)
        {
            var dbOptions = _dbContextProvider.CreateOptions();
            return new FileBackupResponse
            {
                FileName = root.LocalPath.GetFileName(),
                BackupRemoteId = root.RemoteId,
                LocalFilePath = root.LocalPath.FullPath,
                ScheduleApiId = _scheduleFacade.GetFileScheduleApiId(root.IdSchedule.Value, dbOptions),
                ParentFolderCloudId =  root.ParentFolderCloudId,
                CredentialsId = root.CredentialsId == null ? (long?)null : root.CredentialsId,
                Filter= root.FilterID == null ? null: _filtersRepository.GetFileBackupFilter(root.FilterID, dbOptions)?.ToApiModel(),
                Encrypted = root.Encrypted

            };
        }

        /// <summary>
        /// Inserts the path as a root record and returns true once the insert returns; exceptions
        /// from the insert propagate to the caller. rootId is the SyncFiles key, and parentId
        /// travels inside RootNodeExtraCreationParameters.
        /// </summary>
        private bool SynchronizeToIBard(long? rootId,
            long? parentId,
            long multiFileTaskId,
            IBardLocalPath localPath,
            NewFilesBackupParams parameters,
            ISourceConnection connection,
            bool isOverwritting)
        {
            var dbOptions = _dbContextProvider.CreateOptions();
            IBardVisualRemotePath remotePath = IBardVisualRemotePath.Wrap($"IBARD://?udir/{localPath.GetFileName()}");

            RemoteFileDescription remoteFileDescription = new RemoteFileDescription(parameters.EncryptionType,
                parameters.CompressPackages, false);
            // The record starts with status Initial, a local DateTime.Now timestamp, no
            // credentials and two-way sync off. Credentials are attached later by the network
            // methods through UpdateCredentialsId.
            _synchronizationDatabase.AddToSynchronizationAsRoot(localPath,
                remotePath,
                connection.GetInfo(localPath),
                remoteFileDescription,
                parameters.ForceVSS,
                LastTransferStatus.Initial,
                DateTime.Now,
                rootId,
                parameters.ScheduleId,
                credentials: null,
                twoWaySync: false,
                filterId: parameters.FilterId,
                multiFileTaskId: multiFileTaskId,
                options: dbOptions,
                extraParameters: new RootNodeExtraCreationParameters(parentId));
         return true;
        }

        /// <summary>
        /// Probes a path and converts failures into specific exceptions; it returns normally only
        /// if the path exists, is not empty and its last write time can be read.
        /// </summary>
        public void CheckConnection(IBardLocalPath localPath, NetworkAuthentication authentication)
        {
            try
            {
                // Any authentication type other than Credentials connects with an empty login and
                // an empty password.
                var credentials = authentication.Type == NetworkAuthenticationType.Credentials
                ? new OrdinaryCredentials(authentication.Login, authentication.Password)
                : new OrdinaryCredentials(string.Empty, string.Empty);
                using (var connection = _sourceAccess.CreateConnection(localPath, credentials))
                {
                    // A missing or empty location throws a plain Exception with no inner
                    // exception. That falls through to the last catch and leaves as
                    // SmbConnectionException.
                    if (connection.GetStatus(localPath) == LocalElementStatus.NotExisting || connection.IsEmpty(localPath))
                    {
                        throw new Exception();
                    }

                    // The value is discarded; the read is there to force an actual access, so an
                    // access failure surfaces through the catches below.
                    var time = connection.GetLastWriteTime(localPath);
                }
            }
            catch (Exception ex)
            when (ex.InnerException is UriFormatException)
            {
                throw;
            }
            catch (Exception ex)
            when (ex.InnerException is WebException)
            {
                throw new ConnectToPathException();
            }
            catch (Exception ex)
            {
                // A direct AuthorizationException keeps its type for the caller; every other
                // failure is logged before being replaced.
                if (ex is AuthorizationException)
                {
                    throw;
                }
                _logger.Error(ex);
                throw new SmbConnectionException();
            }
        }

        /// <summary>
        /// The share itself is validated once before any file is handled, using the request's user
        /// name and password. The same credentials are then reused for every per-file connection.
        /// </summary>
        public List<FileBackupResponse> AddNetworkLocationBackupTask(AddNetworkLocationBackupRequest request,
            long multiFileTaskId, NewNetworkLocationBackupParams parameters)
        {
            List<FileBackupResponse> total = new List<FileBackupResponse>();
            var dbOptions = _dbContextProvider.CreateOptions();
            IFileFilter filter = null;
            if (parameters.FilterId != null)
                filter = _synchronizationDatabase.GetFilter(parameters.FilterId.Value, dbOptions);
            var networkPath = IBardLocalPath.Wrap(request.Scope.NetworkAddress, _logger);
            var credentials = new OrdinaryCredentials(request.UserName, request.Password);
            using (var networkConnection = _sourceAccess.CreateConnection(networkPath, credentials))
            {
                // Either failed check aborts the whole request before any root is created.
                if (!networkConnection.Exists(networkPath))
                {
                    _logger.Error("{message},{networkPath}", "Location doesn't exist", networkPath);
                    throw new Exception(" AddNetworkLocationBackupTask !networkConnection.Exists(networkPath)");
                }

                if (networkConnection.GetInfo(networkPath) == null)
                {
                    _logger.Error("{message},{networkPath}", "Get info problem", networkPath);
                    throw new Exception("AddNetworkLocationBackupTask networkConnection.GetInfo(networkPath) == null");
                }

                foreach (var syncFile in parameters.SyncFiles)
                {
                    var path = IBardLocalPath.Wrap(syncFile.Value, _logger);
                    try
                    {
                        ISynchronizationRoot newRoot;
                        // The connection is scoped to the database work only; it is disposed
                        // before the response is built below.
                        using (var connection = _sourceAccess.CreateConnection(path, credentials))
                        {
                            if (filter != null && !filter.Allow(path, connection.GetInfo(path)))
                            {
                                continue;
                            }
                            var succeeded = SynchronizeToIBard(syncFile.Key, request.ParentId, multiFileTaskId, path, parameters, connection, true);
                            if (!succeeded)
                                return total;
                            newRoot = _synchronizationDatabase.GetRootNode(path, dbOptions);
                            if (newRoot != null)
                            {
                                if (parameters.ScheduleId != null)
                                    _synchronizationDatabase.SetSchedule(newRoot, parameters.ScheduleId.Value, dbOptions);
                                if (parameters.FilterId != null)
                                    _synchronizationDatabase.SetFilter(newRoot, parameters.FilterId.Value, dbOptions);
                                _synchronizationManager.AddSynchronizationRoot(path, true, SynchronizationType.OneWay);
                                // Credentials are stored only when CredentialsId is supplied, and
                                // only under the database write lock, which the using block
                                // releases.
                                if (parameters.CredentialsId != null)
                                {
                                    using (var dbLock = _synchronizationDatabase.GetDatabaseWriteLock(false))
                                    {
                                        _synchronizationDatabase.UpdateCredentialsId(newRoot, parameters.CredentialsId,
                                            dbLock, dbOptions);
                                    }
                                }
                            }

                        }
                        // This line runs for every file that was not filtered out, so newRoot must
                        // have been found by the lookup above.
                        total.Add(ConvertToFileBackupResponse(newRoot));
                    }
                    catch (AddToSynchronizedDirectoryException ex)
                    {
                        _logger.Error(ex);
                        throw;
                    }
                    catch (OverwriteSynchronizedElementsException ex)
                    {
                        _logger.Error(ex);
                        throw;
                    }
                    catch (Exception ex)
                    {
                        _logger.Error(ex);
                        throw;
                    }
                }
            }
            return total;
        }

        /// <summary>
        /// Works like UpdateFilesBackupTasks, but for a network share. Replacing credentials on
        /// existing roots also deletes the credentials they held before.
        /// </summary>
        public async Task<List<FileBackupResponse>> UpdateNetworkLocationBackupTask(AddNetworkLocationBackupRequest request,
            long multiFileTaskId, NewNetworkLocationBackupParams parameters)
        {
            List<FileBackupResponse> roots = new List<FileBackupResponse>();
            var dbOptions = _dbContextProvider.CreateOptions();
            IFileFilter filter = null;
            // A HashSet, so an old credential shared by several roots is deleted once, not once
            // per root.
            HashSet<int> oldCredentialIds = new HashSet<int>();
            var filterFromDb = await _multiFileTaskRepository.GetFilterForMultiFileTask(dbOptions, multiFileTaskId);
            if (filterFromDb != null)
            {
                parameters.FilterId = filterFromDb.Id;
                filter = new FileFilter(filterFromDb);
            }
            var networkPath = IBardLocalPath.Wrap(request.Scope.NetworkAddress, _logger);
            var credentials = new OrdinaryCredentials(request.UserName, request.Password);
            using (var networkConnection =
                _sourceAccess.CreateConnection(networkPath, credentials))
            {
                if (!networkConnection.Exists(networkPath))
                {
                    _logger.Error("{message},{networkPath}", "Location doesn't exist", networkPath);
                    throw new Exception(" AddNetworkLocationBackupTask !networkConnection.Exists(networkPath)");
                }

                if (networkConnection.GetInfo(networkPath) == null)
                {
                    _logger.Error("{message},{networkPath}", "Get info problem", networkPath);
                    throw new Exception("AddNetworkLocationBackupTask networkConnection.GetInfo(networkPath) == null");
                }

                foreach (var syncFile in parameters.SyncFiles)
                {
                    var localPath = IBardLocalPath.Wrap(syncFile.Value, _logger);
                    try
                    {
                        ISynchronizationRoot synchRoot;
                        using (var connection = _sourceAccess.CreateConnection(localPath, credentials))
                        {
                            // Each path must exist and return info; otherwise the whole update
                            // stops with an exception before any further file is touched.
                            if (!connection.Exists(localPath) || connection.GetInfo(localPath) == null)
                                throw new Exception("LINE 740 IN AddNetworkLocationBackupTask");
                            if (filter != null && !filter.Allow(localPath, connection.GetInfo(localPath)))
                            {
                                continue;
                            }
                            synchRoot = _synchronizationDatabase.GetRootNode(localPath, dbOptions);
                            if (synchRoot == null)
                            {
                                if (filter != null && !filter.Allow(localPath, connection.GetInfo(localPath)))
                                {
                                    continue;
                                }
                                var succeeded = SynchronizeToIBard(syncFile.Key, request.ParentId, multiFileTaskId, localPath, parameters, connection, true);
                                if (!succeeded)
                                    return roots;
                                // This call passes no SynchronizationType, unlike the add paths,
                                // which pass OneWay explicitly.
                                _synchronizationManager.AddSynchronizationRoot(localPath, true);
                                synchRoot = _synchronizationDatabase.GetRootNode(localPath,
                                    dbOptions);
                            }
                            if (synchRoot != null)
                            {
                                if (parameters.ScheduleId != null)
                                    _rootNodesRepository.SetSchedule(synchRoot, parameters.ScheduleId.Value, dbOptions);
                                if(parameters.FilterId != null)
                                    _rootNodesRepository.SetFilter(synchRoot, parameters.FilterId.Value, dbOptions);
                                if (parameters.EncryptionType == EncryptionType.NoEncryption)
                                {
                                    _rootNodesRepository.UpdateEncryption(synchRoot, 0, dbOptions);
                                }
                                else
                                {
                                    _rootNodesRepository.UpdateEncryption(synchRoot, 1, dbOptions);
                                }
                                if (parameters.CredentialsId != null)
                                {
                                    using (var dbLock = _synchronizationDatabase.GetDatabaseWriteLock(false))
                                    {
                                        // Every root receives the new id. Earlier credentials are
                                        // collected so they can be deleted afterwards.
                                        if (synchRoot.CredentialsId != null)
                                        {
                                            oldCredentialIds.Add(synchRoot.CredentialsId.Value);
                                        }
                                        // Every root that is handled gets the supplied
                                        // CredentialsId, whether it was just created or already
                                        // existed.
                                        _synchronizationDatabase.UpdateCredentialsId(synchRoot,
                                            parameters.CredentialsId.Value, dbLock, dbOptions);
                                    }
                                }
                            }

                        }
                        roots.Add(ConvertToFileBackupResponse(synchRoot));
                    }
                    catch (AddToSynchronizedDirectoryException ex)
                    {
                        _logger.Error(ex);
                        throw;
                    }
                    catch (OverwriteSynchronizedElementsException ex)
                    {
                        _logger.Error(ex);
                        throw;
                    }
                    catch (Exception ex)
                    {
                        _logger.Error(ex);
                        throw;
                    }
                }

                // Old credentials are deleted only after every file succeeds; an exception in the
                // loop leaves them in the store. If no root had earlier credentials, the store is
                // never touched.
                if (!oldCredentialIds.Any()) return roots;
                // The store is loaded in full before the deletions run.
                _credentialsStore.LoadAllCredentials();
                foreach (var oldCredentialId in oldCredentialIds)
                {
                    _credentialsStore.DeleteCredentials(oldCredentialId);
                }
                return roots;
            }
        }
        /// <summary>
        /// Entry point for disabling a single root by its numeric id with caller-supplied options;
        /// an unknown id raises NotFoundException naming that id.
        /// </summary>
        public void DisableRootBackupById(long rootNodeId, IDbAccessOptions dbOptions)
        {
            var rootNode = _synchronizationDatabase.GetRootNode(rootNodeId,dbOptions);
            if (rootNode == null)
                throw new NotFoundException($"File Backup with id = {rootNodeId} not Found");
            DisableRootBackup(rootNode, dbOptions);
        }

        /// <summary>
        /// Order: the root is removed from the database, then from the synchronization manager,
        /// then its backup occurrences are removed. The last step runs only when the root has a
        /// RemoteId, so a root without one only loses its local records.
        /// </summary>
        private void DisableRootBackup(ISynchronizationRoot rootNode, IDbAccessOptions dbOptions)
        {
            _synchronizationDatabase.RemoveFromSynchronization(rootNode.LocalPath, null, dbOptions);
            _synchronizationManager.RemoveSynchronizationRoot(rootNode.LocalPath,false);
            if (rootNode.RemoteId != null)
                _synchronizationDatabase.RemoveFromBackupOccurences(rootNode.RemoteId.Value, null, dbOptions);
        }
    }
}
