/*
 * Implements ISynchronizationDatabase as a façade over injected repositories and a file
 * synchronization service. Read methods forward their arguments to a repository and return its
 * result. Write methods hand their repository call to PerformDBWriteOperation, which runs it under
 * the exclusive side of one shared ReaderWriterLockSlim. A caller can hold that same lock across
 * several writes through the handle returned by GetDatabaseWriteLock. Transfer status updates for
 * non-download transfers are held in an ordered list of buffers behind a separate monitor and
 * written in batches, either when a buffer asks to be flushed or when
 * FlushQueuedTransferStatusUpdates is called.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Transactions;
using BaseStructures;
using CoreStructure;
using CoreStructure.ApiContracts.ApiResponses;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.FunctionalSubsystems.LocalDBManagement;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using CoreStructure.RemoteCommunication;
using CoreStructure.TaskScheduler;
using CoreStructure.TransferTasksManagement;
using DatabaseCommon;
using Helpers;
using GarraNia.Paths;
using NLog;
using SynchDb.DomainReposities;
using SynchDb.DomainReposities.BackupOccurences;
using SynchDb.DomainReposities.DatabaseBackup;
using SynchDb.DomainReposities.FileBackup;
using SynchDb.DomainReposities.FileSystem;
using SynchDb.DomainReposities.Filters;
using SynchDb.DomainReposities.Schedules;
using SynchDb.DomainReposities.Snapshots;
using SynchDb.DomainReposities.TrackedUSNJournals;
using SynchDb.Helpers;
using SynchDb.Models;
using ILogger = NLog.ILogger;

namespace SynchDb;

/// <summary>
/// Holds no SQL of its own. Every query and statement lives in the repositories passed to the
/// constructor, and this class adds write serialization and batching around them.
/// </summary>
public class SQLiteSynchronizationDatabase : ISynchronizationDatabase
{
    /// <summary>
    /// Handle that lets a caller take the shared write lock explicitly and keep it across several
    /// calls to this class. It wraps the same ReaderWriterLockSlim instance that
    /// PerformDBWriteOperation uses.
    /// </summary>
    private class SQLiteSynchronizationDatabaseDbLock : IDatabaseLock
    {
        private readonly ReaderWriterLockSlim _readerWriterLockSlim;
        
        internal SQLiteSynchronizationDatabaseDbLock(ReaderWriterLockSlim readerWriterLockSlim)
        {
            _readerWriterLockSlim = readerWriterLockSlim;
        }
        
        /// <summary>
        /// Releases the lock only if the calling thread holds it. Disposing a handle that was never
        /// acquired therefore does nothing. Because ReaderWriterLockSlim tracks its owner per
        /// thread, Dispose must run on the thread that called AcquireLock, or the lock is not
        /// released.
        /// </summary>
        public void Dispose()
        {
            if (_readerWriterLockSlim.IsWriteLockHeld)
            {
                _readerWriterLockSlim.ExitWriteLock();
            }
        }

        /// <summary>
        /// Blocks until the exclusive lock is free. While the handle is held, write methods called
        /// on the same thread see IsWriteLockHeld and run without entering the lock again.
        /// </summary>
        public void AcquireLock()
        {
            _readerWriterLockSlim.EnterWriteLock();
        }
    }
        
    public string PathToDatabase => _pathToDatabase;

    private readonly string _pathToDatabase = null;

    /// <summary>
    /// Monitor that guards the contents of _updateBuffers. Code paths take it first and _rwLock
    /// second, inside PerformDBWriteOperation. Keeping that order everywhere avoids a deadlock
    /// between the two locks.
    /// </summary>
    private readonly object _queuedStatusUpdatesLock = new();

    /// <summary>
    /// Built with the default constructor, so recursion is not allowed: entering the write lock
    /// twice on one thread throws LockRecursionException. PerformDBWriteOperation checks
    /// IsWriteLockHeld for this reason.
    /// </summary>
    private readonly ReaderWriterLockSlim _rwLock = new();

    /// <summary>
    /// 1,048,576 bytes. The type is long, so products such as 200L * MiB are computed in 64 bits.
    /// </summary>
    private const long MiB = 1024 * 1024;
    
    /// <summary>
    /// Ordered buffers for queued transfer status updates. An update goes into the first buffer in
    /// list order that accepts its size, so the order of this list decides where each update lands.
    /// </summary>
    private readonly ImmutableList<UpdatesBuffer> _updateBuffers;
    
    public SQLiteSynchronizationDatabase(
        [Unity.Dependency("OneContextNoTransaction")] IDbOptionsProvider optionsProvider,
        [Unity.Dependency("NewEachTimeNoTransaction")] IDbOptionsProvider newEachTimeOptionsProvider,
            ILogger logger,
        ISchedulesRepositoryFacade scheduleRepo,
        IFiltersRepository filtersRepository,
        ISnapshotsRepository snapshotsRepository,
        ISnapshotUsagesRepository snapshotUsagesRepository,
        IWorkingCopiesRepository workingCopiesRepository,
        IBackupOccurencesRepository backupOccurencesRepository,
        IMultiFileTaskOccurrencesRepository fileTaskOccurencesRepository,
        IRootNodesRepository rootNodesRepository,
        IFoldersRepository foldersRepository,
        IFilesRepository filesRepository,
        IFileStructureElementsRepository fileStructureElementsRepository,
        IFileStructureRepository fileStructureRepository,
        IFileSynchronizationService fileSynchronizationService,
        IMultiFileTaskRepository multiFileTaskRepository,
        IMultiDbTaskReadonlyRepository multiDbTaskRepository,
        ITrackedUSNJournalsRepository trackedUSNJournalsRepository)
    {
        _optionsProvider = optionsProvider;
        _newEachTimeOptionsProvider = newEachTimeOptionsProvider;
        _logger = logger;
        _scheduleRepo = scheduleRepo;
        _filtersRepository = filtersRepository;
        _snapshotsRepository = snapshotsRepository;
        _snapshotUsagesRepository = snapshotUsagesRepository;
        _workingCopiesRepository = workingCopiesRepository;
        _backupOccurencesRepository = backupOccurencesRepository;
        _fileTaskOccurencesRepository = fileTaskOccurencesRepository;
        _rootNodesRepository = rootNodesRepository;
        _foldersRepository = foldersRepository;
        _filesRepository = filesRepository;
        _fileStructureElementsRepository = fileStructureElementsRepository;
        _fileStructureRepository = fileStructureRepository;
        _fileSynchronizationService = fileSynchronizationService;
        _multiFileTaskRepository = multiFileTaskRepository;
        _multiDbTaskRepository = multiDbTaskRepository;
        _trackedUSNJournalsRepository = trackedUSNJournalsRepository;
        
        // The first constructor argument runs 0, 1 MiB (1,048,576), 26 MiB (27,262,976) and
        // long.MaxValue. The loop below requires MaxFileSizeToAddThreshold to rise strictly from
        // one buffer to the next.
        _updateBuffers = new List<UpdatesBuffer>
        {
            new UpdatesBuffer(0, 0, 1) ,
            new UpdatesBuffer(MiB, long.MaxValue, 100),
            new UpdatesBuffer(26*MiB, 200L * MiB, 30),
            new UpdatesBuffer(long.MaxValue,0,1),
        }.ToImmutableList();
        
        // Thresholds validation
        for (int currentIndex = 0; currentIndex < _updateBuffers.Count; ++currentIndex)
        {
            // Index 0 has no predecessor, so checking starts at the second buffer. Each later
            // buffer is compared only with the buffer directly before it.
            if (currentIndex > 0)
            {
                // An equal or smaller threshold makes the constructor throw, so a misordered list
                // fails at construction time and not while updates are being routed.
                if (!(_updateBuffers[currentIndex].MaxFileSizeToAddThreshold >
                      _updateBuffers[currentIndex - 1].MaxFileSizeToAddThreshold))
                {
                    throw new Exception(
                        $"{currentIndex}'th buffer max file size add threshold is not greater than previous buffer's");
                }
            }
        }
    }

    /// <summary>
    /// Ensures that each default schedule exists. It looks up the nine default schedule ids, and
    /// for each one that is missing it builds the matching default schedule and stores it through
    /// scheduler.Persist, which returns the new id.
    /// </summary>
    public async Task InitializeDefaultValues(IScheduler scheduler, IDbAccessOptions options)
    {
        // These reads run before any Persist call, so they reflect the state of the database
        // before this method changes anything.
        var scheduleFilesOptimalDefaultId = _scheduleRepo.GetDefaultScheduleFileOptimalId(options);
        var scheduleFilesOftenDefaultId = _scheduleRepo.GetDefaultScheduleFileOftenId(options);
        var scheduleFilesWeeklyDefaultId = _scheduleRepo.GetDefaultScheduleFileWeeklyId(options);
        var scheduleDbOptimalDefaultId = _scheduleRepo.GetDefaultScheduleDbOptimalId(options);
        var scheduleDbOftenDefaultId = _scheduleRepo.GetDefaultScheduleDbOftenId(options);
        var scheduleDbWeeklyDefaultId = _scheduleRepo.GetDefaultScheduleDbWeeklyId(options);
        var schedulePostgresOptimalDefaultId = _scheduleRepo.GetDefaultSchedulePostgresOptimalId(options);
        var schedulePostgresOftenDefaultId = _scheduleRepo.GetDefaultSchedulePostgresOftenId(options);
        var schedulePostgresWeeklyDefaultId = _scheduleRepo.GetDefaultSchedulePostgresWeeklyId(options);

        // The same pattern repeats for every kind of schedule: an id with no value means the
        // default is absent, so the default is created and its id recorded. An id that already
        // exists is left untouched, which lets the method run again without creating duplicates.
        if (!scheduleDbOptimalDefaultId.HasValue)
        {
            var databasesSchedule = new DefaultDbSchedule().GetDefaultOptimalSchedule(ScheduleType.DbOptimalBackupDefault);
            scheduleDbOptimalDefaultId = await scheduler.Persist(databasesSchedule);
        }

        if (!scheduleDbOftenDefaultId.HasValue)
        {
            var databasesSchedule = new DefaultDbSchedule().GetDefaultOftenSchedule(ScheduleType.DbOftenBackupDefault);
            scheduleDbOftenDefaultId = await scheduler.Persist(databasesSchedule);
        }

        if (!scheduleDbWeeklyDefaultId.HasValue)
        {
            var databasesSchedule = new DefaultDbSchedule().GetDefaultWeeklySchedule(ScheduleType.DbWeeklyBackupDefault);
            scheduleDbWeeklyDefaultId = await scheduler.Persist(databasesSchedule);
        }

        if (!schedulePostgresOptimalDefaultId.HasValue)
        {
            var databasesSchedule = new DefaultDbSchedule().GetDefaultOptimalSchedule(ScheduleType.PostgresOptimalBackupDefault);
            scheduleDbOptimalDefaultId = await scheduler.Persist(databasesSchedule);
        }

        if (!schedulePostgresOftenDefaultId.HasValue)
        {
            var databasesSchedule = new DefaultDbSchedule().GetDefaultOftenSchedule(ScheduleType.PostgresOftenBackupDefault);
            scheduleDbOftenDefaultId = await scheduler.Persist(databasesSchedule);
        }
        
        if (!schedulePostgresWeeklyDefaultId.HasValue)
        {
            var databasesSchedule = new DefaultDbSchedule().GetDefaultWeeklySchedule(ScheduleType.PostgresWeeklyBackupDefault);
            scheduleDbWeeklyDefaultId = await scheduler.Persist(databasesSchedule);
        }

        if (!scheduleFilesOptimalDefaultId.HasValue)
        {
            var fileSchedule = new DefaultFileSchedule().GetDefaultOptimalSchedule(ScheduleType.FileOptimalBackupDefault);
            scheduleFilesOptimalDefaultId = await scheduler.Persist(fileSchedule);
        }

        if (!scheduleFilesOftenDefaultId.HasValue)
        {
            var weeklySchedule = new DefaultFileSchedule().GetDefaultOftenSchedule(ScheduleType.FileOftenBackupDefault);
            scheduleFilesOftenDefaultId = await scheduler.Persist(weeklySchedule);
        }
            
        if (!scheduleFilesWeeklyDefaultId.HasValue)
        {
            Schedule weeklySchedule = new DefaultFileSchedule().GetDefaultWeeklySchedule(ScheduleType.FileWeeklyBackupDefault);
            scheduleFilesWeeklyDefaultId = await scheduler.Persist(weeklySchedule);
        }
            
        // Checks the six file and database ids that should now be set. If any of them still has no
        // value, for example because Persist returned none, an ArgumentException is thrown.
        if (!scheduleDbOptimalDefaultId.HasValue || !scheduleDbOftenDefaultId.HasValue || !scheduleDbWeeklyDefaultId.HasValue ||
            !scheduleFilesOptimalDefaultId.HasValue || !scheduleFilesOftenDefaultId.HasValue ||
            !scheduleFilesWeeklyDefaultId.HasValue)
            throw new ArgumentException("Database has no default data in it");
    }

    #region NonLocalDatabaseAbstractMethodsImplementation
    /// <summary>
    /// Existence checks come in three forms that take a remote path, a local path object or a raw
    /// string. Each form is forwarded unchanged to the files or folders repository.
    /// </summary>
    public bool FileExistsInDatabase(IBardVisualRemotePath remotePath, IDbAccessOptions options = null)
    {
        return _filesRepository.FileExistsInDatabase(remotePath, options);
    }

    public bool FolderExistsInDatabase(IBardVisualRemotePath remotePath, IDbAccessOptions options = null)
    {
        return _foldersRepository.FolderExistsInDatabase(remotePath, options);
    }

    public bool FileExistsInDatabase(IBardLocalPath localPath, IDbAccessOptions options = null)
    {
        return _filesRepository.FileExistsInDatabase(localPath, options);
    }

    public bool FolderExistsInDatabase(IBardLocalPath localPath, IDbAccessOptions options = null)
    {
        return _foldersRepository.FolderExistsInDatabase(localPath, options);
    }

    public bool FileExistsInDatabase(string localPath, IDbAccessOptions options)
    {
        return _filesRepository.FileExistsInDatabase(localPath, options);
    }

    public bool FolderExistsInDatabase(string localPath, IDbAccessOptions options)
    {
        return _foldersRepository.FolderExistsInDatabase(localPath, options);
    }

    public bool PathContainsFile(string path, IDbAccessOptions options)
    {
        return _filesRepository.PathContainsFile(path, options);
    }

    public bool PathContainsDirectory(string path, IDbAccessOptions options)
    {
        return _foldersRepository.PathContainsDirectory(path, options);
    }

    public bool DirectoryIsPartOfBackup(string path, IDbAccessOptions dbOptions = null)
    {
        return _fileStructureElementsRepository.DirectoryIsPartOfBackup(path, dbOptions);
    }

    public ICollection<ISynchronizationRoot> GetRootElements(IDbAccessOptions options = null)
    {
        return _rootNodesRepository.GetRootNodes();
    }

    public ISynchronizationRoot GetSyncDirectoryPath(IDbAccessOptions options = null)
    {
        return _rootNodesRepository.GetSyncRootNode(options);
    }

    public ISynchronizationRoot GetRootNode(IBardLocalPath localPath, IDbAccessOptions options = null)
    {
        // When the caller passes no options, a fresh options object from the new-each-time
        // provider is supplied, so the repository always receives non-null options.
        return _rootNodesRepository.GetRootNodeByLocalPath(localPath, options ?? _newEachTimeOptionsProvider.CreateOptions());
    }

    public ISynchronizationRoot GetRootNode(long backupId, IDbAccessOptions options = null)
    {
        return _rootNodesRepository.GetRootNode(backupId);
    }

    public ISynchronizationRoot GetFilesBackup(long backupId, IDbAccessOptions options = null)
    {
        return _rootNodesRepository.GetFilesBackup(backupId, options);
    }

    public bool TryToGetRootNode(IBardLocalPath localPath, out ISynchronizationRoot root, IDbAccessOptions options = null)
    {
        return _rootNodesRepository.TryToGetRootNode(localPath, out root);
    }

    public ISynchronizedElement GetElementData(IBardVisualRemotePath remotePath, IDbAccessOptions options = null)
    {
        return _fileStructureElementsRepository.GetElementDataByRemotePath(remotePath);
    }
        
    /// <summary>
    /// Returns null when no element matches the remote path, because the null-conditional operator
    /// turns a missing element into a null local path.
    /// </summary>
    public IBardLocalPath GetLocalPath(IBardVisualRemotePath remotePath, IDbAccessOptions options = null)
    {
        var element = GetElementData(remotePath);
        return element?.LocalPath;
    }

    public bool TryGetElementData(IBardVisualRemotePath remotePath, out ISynchronizedElement element, IDbAccessOptions options = null)
    {
        return _fileStructureElementsRepository.TryGetElementDataByRemotePath(remotePath, out element);
    }

    public ISynchronizedElement GetElementData(IBardLocalPath localPath, IDbAccessOptions options = null)
    {
        // The options argument is not passed on here. The repository receives a fresh options
        // object from the new-each-time provider instead.
        return _fileStructureElementsRepository.GetElementDataByLocalPath(localPath, _newEachTimeOptionsProvider.CreateOptions());
    }

    public bool TryGetElementData(IBardLocalPath localPath, out ISynchronizedElement element, IDbAccessOptions options = null)
    {
        // The lookup runs with options created from the single-context provider, whatever options
        // the caller supplies.
        return _fileStructureElementsRepository.TryGetElementDataByLocalPath(localPath, out element, _optionsProvider.CreateOptions());
    }

    public long? GetElementIdByLocalPath(IBardLocalPath localPath, IDbAccessOptions options = null)
    {
        return _fileStructureElementsRepository.GetElementIdByLocalPath(localPath);
    }

    public ICollection<ISynchronizedFile> GetAllFilesData(IBardLocalPath pathToDirectory, IDbAccessOptions options = null)
    {
        return _filesRepository.GetAllFilesDataByLocalPath(pathToDirectory);
    }

    public ICollection<ISynchronizedElement> GetAllElementsBelow(IBardLocalPath localPath, IDbAccessOptions options = null)
    {
        return _fileStructureRepository.GetAllElementsBelow(localPath);
    }

    public ICollection<ISynchronizedFolder> GetAllFoldersBelow(IBardLocalPath localPath, IDbAccessOptions options = null)
    {
        return _fileStructureRepository.GetAllFoldersBelow(localPath, options);
    }

    public ICollection<ISynchronizedFile> GetAllFilesBelow(IBardLocalPath localPath, IDbAccessOptions options = null)
    {
        return _fileStructureRepository.GetAllFilesBelow(localPath, options);
    }

    public ICollection<ISynchronizedElement> GetModifiedElementsBelow(IBardLocalPath localPath, IDbAccessOptions options = null)
    {
        return _fileStructureRepository.GetModifiedElementsBelow(localPath);
    }

    public ISynchronizedFolder GetFolderData(long remoteId, IDbAccessOptions options = null)
    {
        return _foldersRepository.GetFolderByRemoteId(remoteId);
    }

    public ICollection<ISynchronizedFolder> GetAllFoldersData(IBardLocalPath pathToParentDirectory, IDbAccessOptions options = null)
    {
        return _foldersRepository.GetAllFoldersDataByLocalPath(pathToParentDirectory);
    }

    public ISynchronizationRoot FindParentRootNode(IBardLocalPath localPathToElement, IDbAccessOptions options = null)
    {
        return _fileSynchronizationService.FindParentRootNodeByLocalPath(localPathToElement, options);
    }

    /// <summary>
    /// Wraps the repository's filter record in a new FileFilter object on every call. A null
    /// filterId is passed straight through to the repository.
    /// </summary>
    public IFileFilter GetFilter(long? filterId, IDbAccessOptions options = null)
    {
        return new FileFilter(_filtersRepository.GetFileBackupFilter(filterId));
    }

    public bool IsSynchronized(IBardLocalPath localPath, IDbAccessOptions options = null)
    {
        return _fileStructureElementsRepository.IsSynchronized(localPath);
    }

    /// <summary>
    /// The handle comes back without the lock taken. The lock is entered only when the caller calls
    /// AcquireLock, and it is released when the handle is disposed.
    /// </summary>
    public IDatabaseLock GetDatabaseWriteLock(bool lockImmediately)
    {
        return new SQLiteSynchronizationDatabaseDbLock(_rwLock);
    }


    /// <summary>
    /// Splits the requested elements into those already recorded below the root and those that are
    /// new. Recorded elements that are Ignored are switched back on, and only the new ones are
    /// inserted. The caller's list is changed in place: elements found already recorded are removed
    /// from it.
    /// </summary>
    public void AddToSynchronizationAsNonRoot(List<NonRootElement> elementsToAdd, IBardLocalPath synchronizationRoot, IDbAccessOptions options = null)
    {
        // The same options object is shared by the read, any re-enabling calls and the final
        // insert.
        options = options ?? _optionsProvider.CreateOptions();

        // A single read loads every element under the root. The dictionary built from it replaces
        // one database lookup per requested element.
        var allElements = GetAllElementsBelow(synchronizationRoot, options).ToList();
        var moving = new Dictionary<IBardLocalPath, ISynchronizedElement>();
        // When two elements share a local path, the first one stays in the dictionary and each
        // later duplicate is only logged as a warning.
        foreach (var elementToSynchronize in allElements)
        {
            if(moving.ContainsKey(elementToSynchronize.LocalPath))
                _logger.Warn("{message}{localPath}{lastTransferStatus}{modificationDate}",
                    "Element exists in dictionary of local paths",
                    elementToSynchronize.LocalPath?.FullPath,
                    elementToSynchronize.LastTransferStatus,
                    elementToSynchronize.ModificationDate);
            else
                moving.Add(elementToSynchronize.LocalPath, elementToSynchronize);
        }

        var newElements = new List<NonRootElement>();

        // Example: if elementsToAdd holds A and B, and A is already recorded as Ignored, then A is
        // re-enabled and collected. B is not recorded, so it stays in the list for insertion.
        foreach (var element in elementsToAdd)
            if (moving.TryGetValue(element.LocalPath, out var value))
                if (value != null)
                {
                    newElements.Add(element);
                    if (value.Status == SynchronizationStatus.Ignored)
                        TurnOnSynchronizationOnIgnoredElement(element.LocalPath, element.LastTransferStatus, element.ModificationDate, options);
                }

        // Removal happens after the loop, because removing items while the foreach enumerates the
        // same list would throw.
        foreach (var by in newElements)
            elementsToAdd.Remove(by);
        
        // The directories found earlier are passed along with the remaining new elements. The
        // service can then use existing parent folders without querying for them again.
        PerformDBWriteOperation(null, () =>
        {
            _fileSynchronizationService.AddToSynchronizationAsNonRoot(elementsToAdd, allElements.Where(x => x is SynchDb.Models.IbardDirectory).ToList(), options);
        }, options);
    }

    /// <summary>
    /// Inserts the element when no record exists for the local path. When a record exists, it is
    /// passed to TurnOnSynchronizationOnIgnoredElement whatever its current status.
    /// </summary>
    public void AddToSynchronizationAsNonRoot(IBardLocalPath localPath, LocalElementStatus localElementStatus, LastTransferStatus transferStatus, DateTime modificationTime, long? databaseId, IDbAccessOptions options = null)
    {
        // Goes to the overload that takes a lock handle and passes null. PerformDBWriteOperation
        // then takes the lock itself, unless this thread already holds it.
        if (!TryGetElementData(localPath, out var synchronizedElement))
            AddToSynchronizationAsNonRoot(localPath, localElementStatus, transferStatus, modificationTime, databaseId, null, options);
        else
        {
            TurnOnSynchronizationOnIgnoredElement(localPath, transferStatus, modificationTime, options);
        }
    }

    public void AddToSynchronizationAsNonRoot(IBardLocalPath localPath, LocalElementStatus localElementStatus, LastTransferStatus transferStatus, DateTime modificationTime, long? databaseId, IDatabaseLock dbLock, IDbAccessOptions options = null)
    {
        PerformDBWriteOperation(dbLock, () =>
        {
            _fileSynchronizationService.AddToSynchronizationAsNonRoot(localPath, localElementStatus, transferStatus, modificationTime, databaseId, options);
        }, options);
    }

    /// <summary>
    /// Looks the element up by local path. It is inserted as a root only when no record exists; an
    /// existing record is re-enabled instead.
    /// </summary>
    public void AddToSynchronizationAsRoot(IBardLocalPath localPath, IBardVisualRemotePath remotePath, IFSInfo localInfo, RemoteFileDescription remoteFileDescription,
        bool forceVSS, LastTransferStatus transferStatus, DateTime modificationTime, long? databaseId, long? scheduleId, int? credentialsId, bool twoWaySync, long? filterId, long? multiFileTaskId, RootNodeExtraCreationParameters extraParams, IDbAccessOptions options = null)
    {
        if (!TryGetElementData(localPath, out var synchronizedElement, options))
            AddToSynchronizationAsRoot(localPath, remotePath, localInfo, remoteFileDescription, forceVSS, transferStatus, modificationTime, databaseId, scheduleId, credentialsId, twoWaySync, null, filterId, multiFileTaskId, extraParams, options);
        else
        {
            TurnOnSynchronizationOnIgnoredElement(localPath, transferStatus, modificationTime, options);
        }
    }

    public void AddToSynchronizationAsRoot(IBardLocalPath localPath, IBardVisualRemotePath remotePath, IFSInfo localInfo, RemoteFileDescription remoteFileDescription,
        bool forceVSS, LastTransferStatus transferStatus, DateTime modificationTime, long? databaseId, long? scheduleId, int? credentialsId, bool twoWaySync, IDatabaseLock dbLock, long? filterId, long? multiFileTaskId, RootNodeExtraCreationParameters extraParameters, IDbAccessOptions options = null)
    {
        PerformDBWriteOperation(dbLock, () =>
        {
            // Only the Status taken from localInfo reaches the service. No other member of the
            // local file system info is passed on.
            _fileSynchronizationService.AddToSynchronizationAsRoot(localPath, remotePath, localInfo.Status, remoteFileDescription, forceVSS, transferStatus,
                modificationTime, databaseId, scheduleId, credentialsId, twoWaySync, filterId, multiFileTaskId, extraParameters, options);
        }, options);
    }

    /// <summary>
    /// Runs under its own write operation, so calling it in a loop, as the list overload does,
    /// takes the lock once per element.
    /// </summary>
    public void TurnOnSynchronizationOnIgnoredElement(IBardLocalPath path, LastTransferStatus transferStatus, DateTime modificationTime, IDbAccessOptions options = null)
    {
        PerformDBWriteOperation(null, () =>
        {
            _fileStructureElementsRepository.TurnOnSynchronizationOnIgnoredElement(path, transferStatus, modificationTime, options);
        }, options);
    }
    
    /// <summary>
    /// Safe for multithreaded use
    /// </summary>
    public void RemoveFromSynchronization(IBardLocalPath localPath, IDatabaseLock dbKey, IDbAccessOptions options = null)
    {
        PerformDBWriteOperation(dbKey, () =>
        {
            _fileSynchronizationService.RemoveFromSynchronization(localPath, options);
        }, options);
    }
        
    /// <summary>
    /// Safe for multithreaded use
    /// </summary>
    public void UpdateTransferStatus(IBardLocalPath localPath, LastTransferStatus transferStatus, IDatabaseLock dbLock, IDbAccessOptions options = null)
    {
        PerformDBWriteOperation(dbLock, () =>
        {
            _fileStructureElementsRepository.UpdateTransferStatusByLocalPath(localPath, transferStatus, options);
        }, options);
    }

    public void UpdateTransferStatus(List<NonRootElement> elementsToUpdate, IDbAccessOptions options = null)
    {
        PerformDBWriteOperation(null, () =>
        {
            _fileStructureElementsRepository.UpdateTransferStatusByLocalPath(elementsToUpdate, options);
        }, options);
    }

    public void UpdateModificationDate(IBardLocalPath localPath, DateTime date, IDbAccessOptions options = null)
    {
        UpdateModificationDate(localPath, date, null, options);
    }

    /// <summary>
    /// Safe for multithreaded use
    /// </summary>
    public void UpdateModificationDate(IBardLocalPath localPath, DateTime date, IDatabaseLock dbKey, IDbAccessOptions options = null)
    {
        PerformDBWriteOperation(dbKey, () =>
        {
            _fileStructureElementsRepository.UpdateModificationDateByLocalPath(localPath, date, options);
        }, options);
    }

    /// <summary>
    /// Safe for multithreaded use
    /// </summary>
    public void UpdateHashsum(IBardLocalPath localPath, string revision, IDbAccessOptions options = null)
    {
        PerformDBWriteOperation(null, () =>
        {
            _filesRepository.UpdateHashsum(localPath, revision, options);
        }, options);
    }

    public void UpdateEncryptionNonce(IBardLocalPath localPath, byte[] nonce, IDbAccessOptions options = null)
    {
        PerformDBWriteOperation(null, () =>
        {
            _filesRepository.UpdateEncryptionNonce(localPath, nonce, options);
        }, options);
    }

    /// <summary>
    /// Writes out every buffer in list order while holding the queue monitor, so no update can be
    /// added during the flush. An exception is logged and swallowed. Because the loop sits inside
    /// the try, a failure in one buffer also skips the buffers after it.
    /// </summary>
    public void FlushQueuedTransferStatusUpdates(IDbAccessOptions options)
    {
        // flush all
        
        try
        {
            lock(_queuedStatusUpdatesLock)
            {
                foreach (var queuedItems in _updateBuffers)
                {
                    DoFlushQueuedTransferStatusUpdates(queuedItems, options); 
                }   
            }
        }
        catch (Exception ex)
        {
            _logger.Error(ex, "{message}", "Error flushing queued transfer status updates");
        }
    }

    /// <summary>
    /// Logs the buffer's counters, then writes all of its items in one batch update under the write
    /// lock.
    /// </summary>
    private void DoFlushQueuedTransferStatusUpdates(UpdatesBuffer updatesBuffer, IDbAccessOptions options)
    {
        _logger.Info("{message} {updatesCount} {totalBufferedFilesSizeB} {maxSingleFileSize} {maxFiles}", 
            "Flushing queued status updates",
            updatesBuffer.ItemsToUpdate.Count, updatesBuffer.SizeOfAllFilesInBuffer, updatesBuffer.MaxFileSizeToAddThreshold,
            updatesBuffer.FilesCountThreshold);
        
        // An empty buffer is only logged; no write operation and no lock acquisition take place.
        if (updatesBuffer.ItemsToUpdate.Any())
        {
            PerformDBWriteOperation(null, () =>
            { 
                _fileStructureElementsRepository.UpdateTransferStatus_BatchUpdate(updatesBuffer.ItemsToUpdate, options);
            }, options);
                
            // The buffer is cleared only after the batch write returns. If the write throws, its
            // items stay queued and are written again on the next flush.
            updatesBuffer.Clear();
        }
    }

    /// <summary>
    /// Records the new transfer status, modification time, optional hash and database id for one
    /// local path. The element's size is used only to choose a buffer for uploads and other
    /// non-download transfers.
    /// </summary>
    public void UpdateTransferStatus(TransferType transferType, long elementSizeB, IBardLocalPath localPath, LastTransferStatus transferStatus, DateTime lastModificationTime, 
        bool doUpdateHashSum, string hashSum, long? databaseId, IDbAccessOptions options)
    {
        UpdateTransferStatusData updateData = new UpdateTransferStatusData(localPath, transferStatus, lastModificationTime, doUpdateHashSum, hashSum,
            databaseId);
            
        if(transferType == TransferType.Download) // Do not add this update to queued values - they will not be synchronized between sides
        {
            PerformDBWriteOperation(null, () =>
            {
                // A download is written at once as a one-item batch, through the same batch method
                // the buffers use.
                _fileStructureElementsRepository.UpdateTransferStatus_BatchUpdate(new List<UpdateTransferStatusData>(1){updateData}, options);
            }, options);
        }
        else
        {
            // Selecting the buffer, adding to it and possibly flushing it happen under one
            // monitor, so concurrent callers cannot interleave items or clear a buffer while
            // another thread is filling it.
            lock (_queuedStatusUpdatesLock)
            {
                UpdatesBuffer targetBuffer = null;
                // The first buffer whose CanAdd accepts elementSizeB is chosen. For example, a 5
                // MiB upload goes to the first buffer in list order that takes 5 MiB.
                for (int currentIndex = 0; currentIndex < _updateBuffers.Count; ++currentIndex)
                {
                    var buffer = _updateBuffers[currentIndex];
                    if (buffer.CanAdd(elementSizeB))
                    {
                        targetBuffer = buffer;
                        break;
                    }
                }

                // The update stays queued and is not in the database when this method returns,
                // unless the flush below runs.
                targetBuffer.Add(updateData, elementSizeB);

                // Only the buffer that just received the update is checked. Other buffers are
                // written when their own ShouldFlush returns true or when
                // FlushQueuedTransferStatusUpdates is called.
                if (targetBuffer.ShouldFlush())
                {
                    DoFlushQueuedTransferStatusUpdates(targetBuffer, options);
                }
            }
        }
    }

    public void UpdateRevision(IBardLocalPath localPath, long revision, IDbAccessOptions options = null)
    {
        UpdateRevision(localPath, revision, null, options);
    }

    /// <summary>
    /// Like the other overloads with a lock handle, this one does not use the handle directly.
    /// Passing a held handle matters only because the lock is then already held on this thread.
    /// </summary>
    public void UpdateRevision(IBardLocalPath localPath, long revision, IDatabaseLock dbKey, IDbAccessOptions options = null)
    {
        PerformDBWriteOperation(dbKey, () => _fileStructureElementsRepository.UpdateRevision(localPath, revision, options), options);
    }

    public void UpdateDatabaseId(IBardLocalPath localPath, long? dbId, IDbAccessOptions options = null)
    {
        UpdateDatabaseId(localPath, dbId, null, options);
    }

    public void UpdateDatabaseId(IBardLocalPath localPath, long? dbId, IDatabaseLock dbKey, IDbAccessOptions options = null)
    {
        PerformDBWriteOperation(dbKey, () =>
        {
            _fileStructureElementsRepository.UpdateDatabaseId(localPath, dbId, options);
        }, options);
    }

    public void DeleteElement(IBardLocalPath path, IDbAccessOptions options = null)
    {
        DeleteElement(path, null, options);
    }

    public void DeleteElement(IBardLocalPath path, IDatabaseLock dbKey, IDbAccessOptions options = null)
    {
        PerformDBWriteOperation(dbKey, () =>
        {
            _fileStructureElementsRepository.DeleteElement(path, options);
        }, options);
    }

    public void SetSchedule(ISynchronizationRoot item, long scheduleID, IDbAccessOptions options = null)
    {
        PerformDBWriteOperation(null, () =>
        {
            _rootNodesRepository.SetSchedule(item, scheduleID, options);
        }, options);
    }

    public void SetFilter(ISynchronizationRoot item, long filterID, IDbAccessOptions options = null)
    {
        PerformDBWriteOperation(null, () =>
        {
            _rootNodesRepository.SetFilter(item, filterID, options);
        }, options);
    }

    #endregion
        
    /// <summary>
    /// Every write goes through this method and holds the exclusive lock for the whole delegate.
    /// If the current thread already holds the lock through a handle, it is not entered again.
    /// A lock taken here is released in finally, even if the delegate throws. The handle and
    /// options arguments are not used here.
    /// </summary>
    private void PerformDBWriteOperation(IDatabaseLock b, global::DatabaseCommon.LockableDatabase.WriteMethod method, IDbAccessOptions options = null)
    {
        // IsWriteLockHeld is true only for the thread that owns the lock. A thread holding a
        // handle from GetDatabaseWriteLock therefore skips entering, while any other thread blocks
        // here until that handle is released.
        bool lockAlreadyHeld = _rwLock.IsWriteLockHeld;
        if (!lockAlreadyHeld)
            _rwLock.EnterWriteLock();

        try
        {
            method.Invoke();
        }
        finally
        {
            // The lock is released only when this call entered it. A lock acquired through a
            // handle stays held after the delegate returns, so the caller can go on with further
            // writes.
            if (!lockAlreadyHeld)
                _rwLock.ExitWriteLock();
        }
    }



    private ILogger _logger;
        
    private ISchedulesRepositoryFacade _scheduleRepo;
    private IFiltersRepository _filtersRepository;
    private ISnapshotsRepository _snapshotsRepository;
    private ISnapshotUsagesRepository _snapshotUsagesRepository;
    private IWorkingCopiesRepository _workingCopiesRepository;
    private IBackupOccurencesRepository _backupOccurencesRepository;
    private IMultiFileTaskOccurrencesRepository _fileTaskOccurencesRepository;
    private IRootNodesRepository _rootNodesRepository;
    private IFoldersRepository _foldersRepository;
    private IFilesRepository _filesRepository;
    private IFileStructureElementsRepository _fileStructureElementsRepository;
    private IFileStructureRepository _fileStructureRepository;
    private IFileSynchronizationService _fileSynchronizationService;
        
    /// <summary>
    /// The two providers come from separate named Unity registrations. Some methods in this class
    /// use one of them to supply options when the caller passes none.
    /// </summary>
    private IDbOptionsProvider _optionsProvider;
    private IDbOptionsProvider _newEachTimeOptionsProvider;
    private IMultiFileTaskRepository _multiFileTaskRepository;
    private IMultiDbTaskReadonlyRepository _multiDbTaskRepository;
    private ITrackedUSNJournalsRepository _trackedUSNJournalsRepository;

    public void Dispose()
    {
    }

    public void AddSnapshot(SnapshotData snapshot, IDatabaseLock dbLock, IDbAccessOptions options = null)
    {
        PerformDBWriteOperation(dbLock, () =>
        {
            _snapshotsRepository.AddSnapshot(snapshot, options);
        }, options);
    }

    public ICollection<WorkingCopyData> GetAllWorkingCopies(IDbAccessOptions options = null)
    {
        return _workingCopiesRepository.GetAllWorkingCopies(options);
    }

    public ICollection<SnapshotData> GetAllSnapshots(IDbAccessOptions options = null)
    {
        return _snapshotsRepository.GetAllSnapshots(options);
    }

    public void UpdateUSNTrackingData(USNJournalTrackingData data, IDatabaseLock dbLock, IDbAccessOptions options = null)
    {
        PerformDBWriteOperation(dbLock, () =>
        {
            _trackedUSNJournalsRepository.UpdateUSNTrackingData(data, options);
        }, options);
    }

    public void DeleteSnapshot(SnapshotData snapshot, IDatabaseLock dbLock, IDbAccessOptions options = null)
    {
        PerformDBWriteOperation(dbLock, () =>
        {
            _snapshotsRepository.DeleteSingleSnapshot(snapshot, options);
        }, options);
    }

    public void DeleteWorkingCopy(WorkingCopyData workingCopy, IDatabaseLock dbLock, IDbAccessOptions options = null)
    {
        PerformDBWriteOperation(dbLock, () =>
        {
            _workingCopiesRepository.DeleteSingleWorkingCopy(workingCopy, options);
        }, options);
    }

    public void UpdateWorkingCopy(WorkingCopyData workingCopy, IDatabaseLock dbLock, IDbAccessOptions options = null)
    {
        PerformDBWriteOperation(dbLock, () =>
        {
            _workingCopiesRepository.UpdateWorkingCopy(workingCopy, options);
        }, options);
    }

    public void AddSnapshotUsage(SnapshotUsageData usageData, IDatabaseLock dbLock, IDbAccessOptions options = null)
    {
        PerformDBWriteOperation(dbLock, () =>
        {
            _snapshotUsagesRepository.AddSnapshotUsage(usageData, options);
        }, options);
    }

    public void AddUSNTrackingData(USNJournalTrackingData trackingData, IDatabaseLock dbLock, IDbAccessOptions options = null)
    {
        PerformDBWriteOperation(dbLock, () =>
        {
            _trackedUSNJournalsRepository.AddUSNTrackingData(trackingData, options);
        }, options);
    }

    public ICollection<SnapshotUsageData> GetAllSnapshotUsages(IDbAccessOptions options = null)
    {
        return _snapshotUsagesRepository.GetAllSnapshotUsages(options);
    }

    public ICollection<USNJournalTrackingData> GetAllUSNTrackingData(IDbAccessOptions options = null)
    {
        return _trackedUSNJournalsRepository.GetAllUSNTrackingData(options);
    }

    public void DeleteSnapshotUsage(SnapshotUsageData snapshotUsage, IDatabaseLock dbLock, IDbAccessOptions options = null)
    {
        PerformDBWriteOperation(dbLock, () =>
        {
            _snapshotUsagesRepository.DeleteSnapshotUsage(snapshotUsage, options);
        }, options);
    }

    public void UpdateTaskDatabaseID(IBardLocalPath localPath, long? databaseID, IDatabaseLock dbLock, IDbAccessOptions options = null)
    {
        PerformDBWriteOperation(dbLock, () =>
        {
            _rootNodesRepository.UpdateTaskDatabaseId(localPath, databaseID, options);
        }, options);
    }

    public long? GetDefaultScheduleDbOptimalId(IDbAccessOptions options = null)
    {
        return _scheduleRepo.GetDefaultScheduleDbOptimalId(options);
    }

    public long? GetDefaultScheduleDbOftenId(IDbAccessOptions options = null)
    {
        return _scheduleRepo.GetDefaultScheduleDbOftenId(options);
    }

    public long? GetDefaultScheduleDbWeeklyId(IDbAccessOptions options = null)
    {
        return _scheduleRepo.GetDefaultScheduleDbWeeklyId(options);
    }

    /// <summary>
    /// Builds the cache over this database instance and passes both flags through. The options
    /// argument is not forwarded to the cache.
    /// </summary>
    public IElementsCache GetAllElementBelowCached(IBardLocalPath localPath, 
        bool dontCacheElements = false, bool getModifiedElementsOnly = false, IDbAccessOptions options = null)
    {
        return new ElementsCache(this, localPath, dontCacheElements, getModifiedElementsOnly);
    }

    public void UpdateCredentialsId(ISynchronizationRoot root, int? credentialsID, IDatabaseLock dbLock, IDbAccessOptions options = null, long? multiFileTaskId = null)
    {
        PerformDBWriteOperation(dbLock, () =>
        {
            _rootNodesRepository.UpdateCredentialsId(root, credentialsID, multiFileTaskId, options);
        }, options);
    }

    public void InsertOrUpdateBackupOccurence(TransferGroupStatus status, TransferGroupOutcome outcome, string guid, long backupId,
        TransferGroupType type, TransferGroupDetailedStatus detailedStatus, MultiDbTaskOccurrenceIdentity remoteMultiDbTaskId, IDbAccessOptions options = null)
    {
        PerformDBWriteOperation(null, () =>
        {
            _backupOccurencesRepository.InsertOrUpdateBackupOccurence(status, outcome, guid, backupId, type,
                detailedStatus, remoteMultiDbTaskId, options);
        }, options);
    }

    public void UpdateBackupOccurence(string guid, IBackupOccurence backupOccurence, IDbAccessOptions options = null)
    {
        PerformDBWriteOperation(null, () =>
        {
            _backupOccurencesRepository.UpdateBackupOccurence(guid, backupOccurence, options);
        }, options);
    }

    public IEnumerable<IBackupOccurence> GetBackupOccurencesByBackupId(long backupId, IDbAccessOptions options = null, TransferGroupType? type = null)
    {
        return _backupOccurencesRepository.GetBackupOccurencesByBackupId(backupId, type, options);
    }

    public IBackupOccurence GetBackupOccurenceByTransferGroupGuid(Guid guid, IDbAccessOptions options = null)
    {
        return _backupOccurencesRepository.GetBackupOccurenceByTransferGroupGuid(guid, options);
    }

    public IEnumerable<IBackupOccurence> GetNotCompletedBackupOccurences(IDbAccessOptions options = null)
    {
        return _backupOccurencesRepository.GetNotCompletedBackupOccurences(options);
    }

    public IBackupOccurence GetNewestBackupOccurenceByBackupId(long backupId, IDbAccessOptions options = null, TransferGroupType? type = null)
    {
        return _backupOccurencesRepository.GetNewestBackupOccurenceByTransferGroupId(backupId, type, options);
    }

    /// <summary>
    /// Finds the newest occurrence for each id and keeps the one with the latest StartTime. Null
    /// ids and ids with no occurrence are skipped, and null is returned when nothing is found.
    /// </summary>
    public IBackupOccurence GetNewestBackupOccurenceByBackupIds(List<long?> backupIds, IDbAccessOptions options = null, TransferGroupType? type = null)
    {
        DateTime? newestBackupOccurenceTime = default;
        IBackupOccurence newestBackupOccurence = null;

        foreach (long? backupId in backupIds)
        {
            if (!backupId.HasValue)
            {
                continue;
            }
                
            var currentBackupOccurence = _backupOccurencesRepository.GetNewestBackupOccurenceByTransferGroupId(backupId.Value, type, options);

            if (currentBackupOccurence == null)
            {
                continue;
            }
                
            // The first occurrence found is always taken. A later one replaces it only when both
            // start times are set and the new time is strictly later, so on equal times the
            // earlier id in the list wins. Example: for ids [null, 5, 7] with start times 10:00
            // for 5 and 11:00 for 7, the method returns 7's occurrence. If the first occurrence
            // found has no StartTime, the stored time stays null, so the next occurrence found
            // replaces it unconditionally.
            if (!newestBackupOccurenceTime.HasValue ||
                (newestBackupOccurenceTime.HasValue && currentBackupOccurence.StartTime.HasValue &&
                 newestBackupOccurenceTime.Value < currentBackupOccurence.StartTime.Value))
            {
                newestBackupOccurenceTime = currentBackupOccurence.StartTime;
                newestBackupOccurence = currentBackupOccurence;
            }
        }

        return newestBackupOccurence;
    }

    public void RemoveFromBackupOccurences(long remoteId, IDatabaseLock l, IDbAccessOptions options = null)
    {
        PerformDBWriteOperation(l, () => _backupOccurencesRepository.RemoveBackupOccurences(remoteId, options), options);
    }

    public long? GetPort(string rootNodePath, IDbAccessOptions options = null)
    {
        return _rootNodesRepository.GetPort(rootNodePath, options);
    }

    public void UpdateBackupCounter(IBardVisualRemotePath targetRemotePath, long backupCounter, IDbAccessOptions options = null)
    {
        // Options are resolved before the lambda is built, so the delegate and the write operation
        // both use the same options object.
        IDbAccessOptions usedOptions = options ?? _optionsProvider.CreateOptions();
        PerformDBWriteOperation(null, () => _rootNodesRepository.UpdateBackupCounter(targetRemotePath, backupCounter, usedOptions), usedOptions);
    }

    public void UpdateActiveSyncFlag(IBardLocalPath localPath, bool activeSyncFlag, IDbAccessOptions options = null)
    {
        PerformDBWriteOperation(null, () => _rootNodesRepository.UpdateActiveSyncFlag(localPath, activeSyncFlag, options), options);
    }
        
    public long GetFileBackupLocalIdByRemoteId(Guid remoteId, IDbAccessOptions options)
    {
        return _multiFileTaskRepository.GetFileBackupLocalIdByRemoteId(remoteId, options ?? _optionsProvider.CreateOptions());
    }

    public long? GetRemoteParentIdByLocalPath(IBardLocalPath localPath, IDbAccessOptions options = null)
    {
        return _filesRepository.GetRemoteParentIdByLocalPath(localPath, options);
    }

    public long? GetDirectoryRemoteParentIdByLocalPath(IBardLocalPath localPath, IDbAccessOptions options = null)
    {
        return _foldersRepository.GetDirectoryRemoteParentIdByLocalPath(localPath, options);
    }

    /// <summary>
    /// The database task repository is checked first. A guid found in both repositories is
    /// therefore reported as Database, and Unknown is returned only when neither repository
    /// matches.
    /// </summary>
    public BackupTypeEnum GetBackupType(Guid backupId, IDbAccessOptions options = null)
    {
        if(_multiDbTaskRepository.IsAny(backupId, options))
            return BackupTypeEnum.Database; 
        if(_multiFileTaskRepository.IsAny(backupId, options))
            return BackupTypeEnum.File;
        return BackupTypeEnum.Unknown;
    }

    /// <summary>
    /// Returns the StartTime of the latest occurrence that the repository reports for the given
    /// multi-file task id.
    /// </summary>
    public DateTime? GetLatestOccurreneOfMultiFileTask(long multiFileTaskId)
    {
        var result = _fileTaskOccurencesRepository.GetLatestMultiFileTaskOccurrence(multiFileTaskId);
        return result.StartTime;
    }
}
