/*
 * Registers the data-access repositories and services in a Unity container, and defines a cache of
 * synchronized elements read from the synchronization database. The cache loads every element
 * below a local path once in its constructor, or only the modified ones. It indexes them by local
 * and remote path and records each directory's direct children, and later lookups read only those
 * maps. With caching turned off it keeps no maps: element lookups go to the database on each call,
 * and child and path queries return empty results.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BaseStructures;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using Helpers;
using GarraNia.Paths;
using SynchDb.DomainReposities.BackupOccurences;
using SynchDb.DomainReposities.DatabaseBackup;
using SynchDb.DomainReposities.FileBackup;
using SynchDb.DomainReposities.FileSystem;
using SynchDb.DomainReposities.Filters;
using SynchDb.DomainReposities.Locking;
using SynchDb.DomainReposities.SecretCredentials;
using SynchDb.DomainReposities.Schedules;
using SynchDb.DomainReposities.Snapshots;
using SynchDb.DomainReposities.TrackedUSNJournals;
using SynchDb.Helpers;
using SynchDb.Models;
using Unity;
using Unity.Injection;

namespace SynchDb;

public static class DiConfig {
    /// <summary>
    /// RegisterSingleton makes the container hand out one shared instance per interface for its
    /// lifetime, so any state a repository holds is shared by all its users.
    /// </summary>
    public static void ConfigureDataAccessLayer(this IUnityContainer container) {
        container.RegisterSingleton<ICredentialsRepository, CredentialsRepository>();
        // The read-only task repository resolves to a timing decorator. Its constructor receives
        // the concrete MultiDbTaskReadonlyRepository and a method-time logger, so every call
        // through the interface reaches the decorator first.
        container.RegisterSingleton<IMultiDbTaskReadonlyRepository, MultiDbBackupReadonlyRepositoryLogMethodTimeDecorator>(new InjectionConstructor(new ResolvedParameter<MultiDbTaskReadonlyRepository>(), new ResolvedParameter<IMethodExecutionTimeLogger>()));
        container.RegisterSingleton<IDatabaseBackupRepository, DatabaseBackupRepository>();
        container.RegisterSingleton<IMultiDbTaskRepository, MultiDbTaskRepository>();
        // NewEachTimeContextFromOptionsRetriever takes an IDbOptionsProvider registered under the
        // name NewEachTimeNoTransaction, so that named registration must exist in the container
        // for this one to resolve.
        container.RegisterSingleton<IContextFromOptionsRetriever, NewEachTimeContextFromOptionsRetriever>();
        container.RegisterSingleton<IDbAccessLockManager, LockTableDbAccessLockManager>();
        container.RegisterSingleton<IScheduleRepository, SchedulesRepository>();
        container.RegisterSingleton<IMultiFileTaskRepository, MultiFileTaskRepository>();
        container.RegisterSingleton<IMultiFileTaskOccurrencesRepository, MultiFileTaskOccurrencesRepository>();
        container.RegisterSingleton<IMultiDbTaskOccurrencesRepository, MultiDbTaskOccurrencesRepository>();
        container.RegisterSingleton<IFiltersRepository, FiltersRepository>();
        container.RegisterSingleton<ISnapshotsRepository, SnapshotsRepository>();
        container.RegisterSingleton<ISnapshotUsagesRepository, SnapshotUsagesRepository>();
        container.RegisterSingleton<IWorkingCopiesRepository, WorkingCopiesRepository>();
        container.RegisterSingleton<IBackupOccurencesRepository, BackupOccurencesRepository>();
        container.RegisterSingleton<IRootNodesRepository, RootNodesRepository>();
        container.RegisterSingleton<IFilesRepository, FilesRepository>();
        container.RegisterSingleton<IFoldersRepository, FoldersRepository>();
        container.RegisterSingleton<IFileStructureElementsRepository, FileStructureElementsRepository>();
        container.RegisterSingleton<IFileStructureRepository, FileStructureRepository>();
        container.RegisterSingleton<ISchedulesRepositoryFacade, SchedulesRepositoryFacade>();
        container.RegisterSingleton<ITrackedUSNJournalsRepository, TrackedUSNJournalsRepository>();
        container.RegisterSingleton<IFileSynchronizationService, FileSynchronizationService>();
    }
}

internal class ElementsCache : IElementsCache {
    private readonly ISynchronizationDatabase _database;
    /// <summary>
    /// Fixed at construction. When true, the maps below stay empty and element lookups fall through
    /// to _database.
    /// </summary>
    private readonly bool _dontCacheElements;
    /// <summary>
    /// Filled in the constructor alongside the local-path maps; with caching on, a remote path not in it misses.
    /// </summary>
    private readonly IDictionary<IBardVisualRemotePath, ISynchronizedElement> _cacheByRemote =
        new Dictionary<IBardVisualRemotePath, ISynchronizedElement>(); //file, folder, shortcut elements
    /// <summary>
    /// Maps each loaded element's local path to its remote path.
    /// </summary>
    private readonly IDictionary<IBardLocalPath, IBardVisualRemotePath> _cacheBylocal = new Dictionary<IBardLocalPath, IBardVisualRemotePath>();//file, folder, shortcut elements
    /// <summary>
    /// Keyed by local path: a directory's subfolders and files, or an empty set for any other
    /// element.
    /// </summary>
    private readonly IDictionary<IBardLocalPath, IEnumerable<ISynchronizedElement>> _cacheByRemoteDirectChildren = new Dictionary<IBardLocalPath, IEnumerable<ISynchronizedElement>>();//file, folder, shortcut elements
    /// <summary>
    /// Maps local path to element. Its keys drive the child-building pass and GetLocalPaths.
    /// </summary>
    private readonly IDictionary<IBardLocalPath, ISynchronizedElement> _cacheByPath = new Dictionary<IBardLocalPath, ISynchronizedElement>();//file, folder, shortcut elements
    public ElementsCache(ISynchronizationDatabase database, IBardLocalPath localPath, bool dontCacheElements = false, bool getModifiedElementsOnly = false) {
        _database = database;
        _dontCacheElements = dontCacheElements;
        if (dontCacheElements) return;
        // Modified-only loading limits which elements are keyed in the maps. Children lists still
        // come from each loaded directory's own collections.
        ICollection<ISynchronizedElement> elements = getModifiedElementsOnly ? database.GetModifiedElementsBelow(localPath)
                                                         : database.GetAllElementsBelow(localPath);

        foreach (ISynchronizedElement element in elements) {
            try {
                // The three Adds run in order, and a duplicate key throws ArgumentException, which
                // is caught and skipped. An element whose remote path repeats an earlier one
                // therefore stays in the two local maps but not in the remote map.
                _cacheBylocal.Add(element.LocalPath, element.RemotePath);
                _cacheByPath.Add(element.LocalPath, element);
                _cacheByRemote.Add(element.RemotePath, element);
            } catch (PathTooLongException) {
                //ignore
            } catch (ArgumentException) {
                //ignore
            }
        }

        // Runs after the first pass so it keys children by every local path accepted there.
        foreach (KeyValuePair<IBardLocalPath, ISynchronizedElement> pair in _cacheByPath) {
            try {
                HashSet<ISynchronizedElement> children = new HashSet<ISynchronizedElement>();
                if (pair.Value is IbardDirectory dir) {
                    ICollection<IbardDirectory> childFolders = dir.InverseParent;
                    ICollection<IbardFile> childFiles = dir.Files;
                    //not making databaound collection for performance reasons but union
                    children.UnionWith(childFolders);
                    children.UnionWith(childFiles);
                }

                _cacheByRemoteDirectChildren.Add(pair.Key, children);
            } catch (PathTooLongException e) {
                //ignore
            }
        }
    }

    /// <summary>
    /// With caching off, the database is asked on each call.
    /// </summary>
    public bool TryGetElementData(IBardVisualRemotePath remotePathToElement,
        out ISynchronizedElement elementInDB) {
        if (!_dontCacheElements) {
            if (_cacheByRemote.ContainsKey(remotePathToElement)) {
                elementInDB   = _cacheByRemote[remotePathToElement];
                return true;
            } else {
                elementInDB = null;
                return false;
            }
        }
        return _database.TryGetElementData(remotePathToElement, out elementInDB);
    }

    /// <summary>
    /// Local-path counterpart. With caching on, a miss returns false without asking the database;
    /// with caching off, the database answers.
    /// </summary>
    public bool TryGetElementData(IBardLocalPath localPathToElement, out ISynchronizedElement elementInDB) {
        if (!_dontCacheElements) {
            if (_cacheByPath.ContainsKey(localPathToElement)) {
                elementInDB   = _cacheByPath[localPathToElement];
                return true;
            } else {
                elementInDB = null;
                return false;
            }
        }
        return _database.TryGetElementData(localPathToElement, out elementInDB);
    }

    /// <summary>
    /// Returns a new empty list, never null, when caching is off or the path was not loaded.
    /// </summary>
    public IEnumerable<ISynchronizedElement> TryGetChildElements(IBardLocalPath localPath) {
        if (!_dontCacheElements && _cacheByRemoteDirectChildren.ContainsKey(localPath)) {
            return _cacheByRemoteDirectChildren[localPath];
        } else {
            return new List<ISynchronizedElement>();
        }
    }

    /// <summary>
    /// Lazily yields the remote keys. The result is empty when caching is off.
    /// </summary>
    public IEnumerable<IBardVisualRemotePath> GetRemotePaths() {
        foreach (IBardVisualRemotePath synchronizedElement in _cacheByRemote.Keys) {
            yield return synchronizedElement;
        }
    }

    /// <summary>
    /// Returns the live key collection of the local-path map, which is empty when caching is off.
    /// </summary>
    public IEnumerable<IBardLocalPath> GetLocalPaths() {
        return _cacheByPath.Keys;
    }
}
