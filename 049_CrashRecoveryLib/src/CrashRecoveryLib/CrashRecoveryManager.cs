/*
 * Keeps crash recovery records in a local SQLite database and mirrors them, paired with their row
 * ids, in an in-memory list that recovery cycles walk. Register stores a record, optionally lists
 * it and hands it to the first registered factory that accepts its type; Load rebuilds the list
 * from the database, so factories must be registered before either is called. DoRecovery asks each
 * listed record to recover itself, filtered by cycle type, then deletes or unlists finished
 * records in one batch and raises events. _recoveryLock serializes list, factory and database
 * work, while _operationLock only guards the recovering flag and last cycle type so they can be
 * read during a run.
 */
using System;
using System.Collections.Generic;
using CoreStructure;
using CoreStructure.CrashRecovery;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using DbCommonTools;
using Helpers;
using NLog;
using HighLevelLogic = CoreStructure.HighLevelLogic;
using RemoteCommunication = CoreStructure.RemoteCommunication;

namespace CrashRecoveryLib
{
    public class CrashRecoveryManager : MarshalByRefObject, ICrashRecoveryManager, IDisposable
    {
        public CrashRecoveryManager(LocalDatabaseCreationHandle localDatabaseCreationHandle, ILoggedUserContext loggedUserContext, ILogger logger)
        {
            _loggedUserContext = loggedUserContext;
            _logger = logger;

            // The schema is created or upgraded at version 1 from the embedded script before the
            // helper opens its own connection to the same file, so the table exists by the time
            // any insert or select runs.
            var databaseCreator = new SQLiteScriptDatabaseCreator(
                new SQLiteConnectionProvider(localDatabaseCreationHandle.PathToDatabase), localDatabaseCreationHandle, _loggedUserContext.GetLogger());
            databaseCreator.MostCurrentDatabaseVersion = 1;
            databaseCreator.AddCreatingScript(CoreStructure.CrashRecovery.Properties.Resources.dbCreate);
            databaseCreator.PrepareDatabase();

            // The binder lets rows written under older type names still deserialize.
            _dbHelper = new DBHelper(new SQLiteConnectionProvider(localDatabaseCreationHandle.PathToDatabase),
                                     new CrashRecoverySerializationBinder(), _loggedUserContext.GetLogger());
        }

        public void RegisterFactory(ICrashRecoveryFactory factory)
        {
            lock (_recoveryLock)
            {
                _factoryList.Add(factory);
            }
        }

        /// <summary>
        /// Returns a handle to an already listed record that Equals the given one, without
        /// inserting a second row; otherwise it falls through to Register, which lists the record
        /// in memory.
        /// </summary>
        private ICrashRecoveryInfoHandle RegisterExclusively(ICrashRecoveryInfo crashRecoveryInfo)
        {
            lock (_recoveryLock)
            {
                var pairToInsert = new Pair<ICrashRecoveryInfo, long>(crashRecoveryInfo, 0);
                var currentlyRegisteredCopy = _recoveryInfoList.Find(candidate =>
                {
                    if (candidate.Key.Equals(pairToInsert.Key))
                        return true;
                    return false;
                }
                );
                // Pair is a value type, so when Find finds nothing it returns a default pair whose
                // Key is null, and that null Key is the not-found signal.
                if (currentlyRegisteredCopy.Key != null)
                    return new CrashRecoveryInfoHandle(DeleteById, currentlyRegisteredCopy.Value);
                else
                    return Register(crashRecoveryInfo);
            }
        }

        public ICrashRecoveryInfoHandle Register(ICrashRecoveryInfo crashRecoveryInfo, bool keepInMemory)
        {
            lock (_recoveryLock)
            {
                // For types marked exclusive, every listed record of the same runtime type that
                // Equals the new one is deleted from both the database and the list before the new
                // row is inserted, so only the newest equal copy survives.
                if (ExclusiveCrashRecoveryAttribute.GetAttributeValue(crashRecoveryInfo.GetType()) != null)
                {
                    foreach (var existingInfo in _recoveryInfoList.FindAll(candidate =>
                    {
                        if (candidate.Key.GetType() == crashRecoveryInfo.GetType())
                            return true;
                        return false;
                    }))
                        if (existingInfo.Key != null && existingInfo.Key.Equals(crashRecoveryInfo))
                            DeleteById(existingInfo.Value);
                }
                // The database row is written first; its generated row id becomes the record's id
                // in the list and in every handle.
                var result = _dbHelper.Insert(crashRecoveryInfo);
                if (result != null)
                {
                    var pair = new Pair<ICrashRecoveryInfo, long>(crashRecoveryInfo, result.Value);
                    if (keepInMemory)
                    {
                        _recoveryInfoList.Add(pair);
                        // Appending can break the id order, so the flag makes the next delete
                        // re-sort the list before binary searching it.
                        _isListSorted = false;
                    }
                    // This runs after the row is stored, so if no factory accepts the type,
                    // NoFactoryException propagates while the row stays in the database and, with
                    // keepInMemory, in the list.
                    InitializeRecoveryInfo(crashRecoveryInfo);
                    return new CrashRecoveryInfoHandle(DeleteById, result.Value);
                }
                else
                    throw new Exceptions.RegistrationFailedException(crashRecoveryInfo);
            }
        }

        public ICrashRecoveryInfoHandle Register(ICrashRecoveryInfo crashRecoveryInfo)
        {
            return Register(crashRecoveryInfo, true);
        }

        #region Private methods

        /// <summary>
        /// Factories are tried in registration order and only the first one whose CanHandleType
        /// accepts the runtime type initializes the record.
        /// </summary>
        private void InitializeRecoveryInfo(ICrashRecoveryInfo info)
        {
            var type = info.GetType();
            foreach (var factory in _factoryList)
            {
                if (factory.CanHandleType(type))
                {
                    factory.Initialize(info);
                    return;
                }
            }
            throw new Exceptions.NoFactoryException("No appropriate factory");
        }

        #endregion

        /// <summary>
        /// Reads straight from the database, so the result includes rows registered with
        /// keepInMemory false and ignores what the in-memory list holds.
        /// </summary>
        public ICollection<Pair<ICrashRecoveryInfo, long>> GetInfoCollection()
        {
            lock (_recoveryLock)
            {
                return _dbHelper.GetAllInfo();
            }
        }

        /// <summary>
        /// Rebuilds the in-memory list from every stored row; any row that cannot be deserialized
        /// or initialized is deleted from the database, so a failed record is never retried on a
        /// later start.
        /// </summary>
        public void Load()
        {
            lock (_recoveryLock)
            {
                foreach (var pair in _dbHelper.GetAllInfo())
                {
                    try
                    {
                        // A null Key means the stored bytes could not be deserialized into a
                        // recovery record.
                        if (pair.Key == null)
                        {
                            _dbHelper.DeleteByID(pair.Value);
                            continue;
                        }
                        InitializeRecoveryInfo(pair.Key);
                        _recoveryInfoList.Add(pair);
                    }
                    catch (Exceptions.NoFactoryException ex)
                    {
                        _logger.Error(ex);
                        _dbHelper.DeleteByID(pair.Value);
                    }
                    catch (Exception exc)
                    {
                        _logger.Error(exc);
                        OnCrashRecoveryInfoLoadingFailed(new CrashRecoveryErrorEventArgs(pair.Key, exc));
                        _dbHelper.DeleteByID(pair.Value);
                    }
                }
            }
        }

        #region ICrashRecoveryManager Members

        public bool IsRecovering
        {
            get
            {
                // This lock is separate from _recoveryLock, so the flag can be read while a
                // recovery cycle holds _recoveryLock.
                lock (_operationLock)
                    return _isRecovering;
            }
        }

        public CrashRecoveryCycleType LastRecoveryCycleType
        {
            get
            {
                lock (_operationLock)
                    return _lastCycleType;
            }
        }

        /// <summary>
        /// Decides what a cycle does with one record: Omit when a type filter is given and the
        /// runtime type differs; with a cycle attribute that does not include the current cycle,
        /// Remove if the attribute includes INITIALIZATION, else Omit; without an attribute, Omit
        /// during PERIODIC cycles; in every other case Run. For example, a record marked only for
        /// INITIALIZATION seen in a PERIODIC cycle is removed from memory.
        /// </summary>
        private HighLevelLogic.CheckTaskResult CheckCrashRecoveryTask(ICrashRecoveryInfo info, Type type)
        {
            var attribute = CrashRecoveryCycleAttribute.GetAttributeValue(info.GetType());
            if (type != null && info.GetType() != type)
            {
                return HighLevelLogic.CheckTaskResult.Ommit;
            }
            else if (attribute != null)
            {
                _logger.Info("CR: GOT CycleAttribute");
                if (!attribute.IsSetOnType(_lastCycleType))
                {
                    if (attribute.IsSetOnType(CrashRecoveryCycleType.INITIALIZATION))
                    {
                        _logger.Info("CR: GOT INITIALIZATION after Init... removing from memory");
                        return HighLevelLogic.CheckTaskResult.Remove;
                    }
                    _logger.Info("CR: GOT MISFITTED CR - OMITTING");
                    return HighLevelLogic.CheckTaskResult.Ommit;
                }
            }
            else
            {
                _logger.Info("CR: HAVN'T GOT CycleAttribute");
                if (_lastCycleType == CrashRecoveryCycleType.PERIODIC)
                {
                    _logger.Info("CR: IS PERIODIC SO OMITTING");
                    return HighLevelLogic.CheckTaskResult.Ommit;
                }
            }

            _logger.Info("CR: IS OK... RUNNING");
            return HighLevelLogic.CheckTaskResult.Run;
        }

        public void DoRecovery(CrashRecoveryCycleType cycleType)
        {
            DoRecovery(cycleType, null);
        }

        /// <summary>
        /// A periodic request that arrives while a periodic run is in progress is dropped at once;
        /// any other request waits on _recoveryLock until the current run ends.
        /// </summary>
        public void DoRecovery(CrashRecoveryCycleType cycleType, Type CRType)
        {
            if (IsRecovering && LastRecoveryCycleType == CrashRecoveryCycleType.PERIODIC && cycleType == CrashRecoveryCycleType.PERIODIC)
            {
                _logger.Info("Periodic CR under progress now, skipping current periodic run");
                return;
            }

            var removalList = new List<Pair<long, BehaviourAfterRecovery>>();
            lock (_recoveryLock)
            {
                _logger.Info("CR Started: {0}", cycleType.ToString());
                lock (_operationLock)
                {
                    // The cycle type is stored before the loop because CheckCrashRecoveryTask
                    // decides each record against _lastCycleType.
                    _lastCycleType = cycleType;
                    _isRecovering = true;
                }
                bool connectionLost = false;
                // The loop walks a copy because a record's Recover can delete itself through its
                // handle, and DeleteById changes _recoveryInfoList on the same thread, which the
                // re-entrant lock allows.
                foreach (var pair in new List<Pair<ICrashRecoveryInfo, long>>(_recoveryInfoList))
                {
                    _logger.Info("CR: {0} {1}", pair.Value, pair.Key.ToString());
                    switch (CheckCrashRecoveryTask(pair.Key, CRType))
                    {
                        case HighLevelLogic.CheckTaskResult.Remove:
                            // KeepInfoInDatabaseOnly makes DeleteAll drop the record from the list
                            // but leaves its row, so Load brings it back on the next start.
                            removalList.Add(new Pair<long, BehaviourAfterRecovery>(pair.Value, BehaviourAfterRecovery.KeepInfoInDatabaseOnly));
                            break;
                        case HighLevelLogic.CheckTaskResult.Run:
                        default:
                            try
                            {
                                _currentlyProcessedCR = pair;
                                _logger.Info("CR type:{0}", pair.Key.GetType().ToString());
                                BehaviourAfterRecovery behaviour = pair.Key.Recover(new CrashRecoveryInfoHandle(DeleteById, pair.Value));
                                _logger.Info("CR done. BehaviourAfterRecovery = {0}", behaviour);
                                // Only RemoveInfoFromMemoryAndDatabase queues a removal; any other
                                // returned behaviour leaves the record listed for later cycles.
                                if (behaviour == BehaviourAfterRecovery.RemoveInfoFromMemoryAndDatabase)
                                    removalList.Add(new Pair<long, BehaviourAfterRecovery>(pair.Value, behaviour));
                            }
                            catch (Exceptions.NoFactoryException)
                            {
                                // Before rethrowing, removals queued so far are applied and the
                                // recovering flag is cleared; the finished and initialized events
                                // are not raised on this path.
                                _currentlyProcessedCR = null;
                                DeleteAll(removalList);
                                lock (_operationLock)
                                {
                                    _isRecovering = false;
                                }
                                throw;
                            }
                            catch (RemoteCommunication.Exceptions.ConnectionLostException)
                            {
                                _logger.Info("Connection lost. CR break.");
                                // A lost connection stops the loop after the current record; the
                                // records not yet visited stay listed and untouched, and queued
                                // removals are still applied below.
                                connectionLost = true;
                            }
                            catch (Exception ex)
                            {
                                _logger.Error(ex);
                                // Any other failure is reported through CrashRecoveryFailed and
                                // the loop moves on to the next record.
                                OnCrashRecoveryFailed(pair.Key, pair.Value, ex);
                            }
                            break;
                        case HighLevelLogic.CheckTaskResult.Ommit:
                            break;
                    }
                    if (connectionLost)
                        break;
                }
                _currentlyProcessedCR = null;
                DeleteAll(removalList);
                lock (_operationLock)
                {
                    _isRecovering = false;
                }
                _logger.Info("CR Finished: {0}", cycleType.ToString());
            }
            // Raised only for an INITIALIZATION run whose cycle type is still INITIALIZATION after
            // the lock is released; CrashRecoveryFinished follows for every run that reaches the
            // end of the method.
            if (_lastCycleType == CrashRecoveryCycleType.INITIALIZATION && cycleType == CrashRecoveryCycleType.INITIALIZATION)
            {
                OnCrashRecoveryInitialized(null);
            }
            OnCrashRecoveryFinished(new CrashRecoveryFinishedEventArgs());
        }

        /// <summary>
        /// Subscriptions for all four events are kept in ThreadSafeEventWrapper instances, and each
        /// On method raises through its wrapper.
        /// </summary>
        public event EventHandler<CrashRecoveryErrorEventArgs> CrashRecoveryInfoLoadingFailed
        {
            add
            {
                _crashRecoveryInfoLoadingFailed.AddHandler(value);
            }
            remove
            {
                _crashRecoveryInfoLoadingFailed.RemoveHandler(value);
            }
        }

        protected virtual void OnCrashRecoveryInfoLoadingFailed(CrashRecoveryErrorEventArgs e)
        {
            _crashRecoveryInfoLoadingFailed.Raise(this, e);
        }

        public event EventHandler<CrashRecoveryErrorEventArgs> CrashRecoveryFailed
        {
            add
            {
                _crashRecoveryFailed.AddHandler(value);
            }
            remove
            {
                _crashRecoveryFailed.RemoveHandler(value);
            }
        }

        protected virtual void OnCrashRecoveryFailed(CrashRecoveryErrorEventArgs e)
        {
            _crashRecoveryFailed.Raise(this, e);
        }

        public event EventHandler<CrashRecoveryFinishedEventArgs> CrashRecoveryFinished
        {
            add
            {
                _crashRecoveryFinished.AddHandler(value);
            }
            remove
            {
                _crashRecoveryFinished.RemoveHandler(value);
            }
        }

        protected virtual void OnCrashRecoveryFinished(CrashRecoveryFinishedEventArgs e)
        {
            _crashRecoveryFinished.Raise(this, e);
        }

        public event EventHandler<EventArgs> CrashRecoveryInitialized
        {
            add
            {
                _crashRecoveryInitialized.AddHandler(value);
            }
            remove
            {
                _crashRecoveryInitialized.RemoveHandler(value);
            }
        }

        protected virtual void OnCrashRecoveryInitialized(EventArgs e)
        {
            _crashRecoveryInitialized.Raise(this, e);
        }

        #endregion

        #region Helper methods

        /// <summary>
        /// Each failure event gets a fresh handle, so a handler can remove the failed record from
        /// the database and the list.
        /// </summary>
        private void OnCrashRecoveryFailed(ICrashRecoveryInfo recoveryInfo, long recoveryInfoId, Exception underlyingException)
        {
            OnCrashRecoveryFailed(new CrashRecoveryErrorEventArgs(recoveryInfo, new CrashRecoveryInfoHandle(DeleteById, recoveryInfoId), underlyingException));
        }

        #endregion

        #region Data fields

        /// <summary>
        /// Pairs of record and database row id; DeleteById and DeleteAll assume this list is sorted
        /// by id, which only holds while _isListSorted is true.
        /// </summary>
        private List<Pair<ICrashRecoveryInfo, long>> _recoveryInfoList = new List<Pair<ICrashRecoveryInfo, long>>();
        private readonly List<ICrashRecoveryFactory> _factoryList = new List<ICrashRecoveryFactory>();

        private CrashRecoveryCycleType _lastCycleType = CrashRecoveryCycleType.INITIALIZATION;
        private ThreadSafeEventWrapper<CrashRecoveryErrorEventArgs> _crashRecoveryInfoLoadingFailed = new ThreadSafeEventWrapper<CrashRecoveryErrorEventArgs>();
        private ThreadSafeEventWrapper<CrashRecoveryErrorEventArgs> _crashRecoveryFailed = new ThreadSafeEventWrapper<CrashRecoveryErrorEventArgs>();
        private ThreadSafeEventWrapper<CrashRecoveryFinishedEventArgs> _crashRecoveryFinished = new ThreadSafeEventWrapper<CrashRecoveryFinishedEventArgs>();
        private ThreadSafeEventWrapper<EventArgs> _crashRecoveryInitialized = new ThreadSafeEventWrapper<EventArgs>();

        private readonly DBHelper _dbHelper;
        /// <summary>
        /// Holds the pair whose Recover call is running, and is cleared once the loop ends.
        /// </summary>
        private Pair<ICrashRecoveryInfo, long>? _currentlyProcessedCR = null;

        private bool _isListSorted = false;
        private bool _isRecovering = false;
        /// <summary>
        /// Guards the list, the factories and all database calls made from this class.
        /// </summary>
        private readonly object _recoveryLock = new object();
        /// <summary>
        /// Guards only _isRecovering and _lastCycleType.
        /// </summary>
        private readonly object _operationLock = new object();

        protected readonly NLog.ILogger _logger;
        private readonly ILoggedUserContext _loggedUserContext;

        #endregion

        #region As sortable list ops

        /// <summary>
        /// Orders pairs by row id only, so a search key with a null record still finds the matching
        /// pair.
        /// </summary>
        private class InfoListIdComparer : IComparer<Pair<ICrashRecoveryInfo, long>>
        {
            public int Compare(Pair<ICrashRecoveryInfo, long> x, Pair<ICrashRecoveryInfo, long> y)
            {
                return x.Value.CompareTo(y.Value);
            }

            public static InfoListIdComparer Instance = new InfoListIdComparer();
        }

        /// <summary>
        /// Deletes the row, then keeps binary searching the id-sorted list and removes and disposes
        /// each pair with that id until none is left, so duplicate ids are all cleared. Returns the
        /// database result, which is true only when exactly one row was deleted.
        /// </summary>
        private bool DeleteById(long id)
        {
            lock (_recoveryLock)
            {
                var result = _dbHelper.DeleteByID(id);
                SortRecoveryInfoListIfNecessary();
                while (true)
                {
                    var position = _recoveryInfoList.BinarySearch(new Pair<ICrashRecoveryInfo, long>(null, id), InfoListIdComparer.Instance);
                    if (position < 0 || position > _recoveryInfoList.Count)
                        break;
                    _recoveryInfoList[position].Key.Dispose();
                    _recoveryInfoList.RemoveAt(position);
                }
                return result;
            }
        }

        /// <summary>
        /// Applies a batch of removals: rows marked RemoveInfoFromMemoryAndDatabase are deleted
        /// from the database, and each listed id is dropped from memory whatever its behaviour.
        /// </summary>
        private void DeleteAll(List<Pair<long, BehaviourAfterRecovery>> removalList)
        {
            lock (_recoveryLock)
            {
                _dbHelper.DeleteAllMarked(removalList);
                SortRecoveryInfoListIfNecessary();
                // Both lists must be ascending by id for the merge walk below, which copies every
                // pair whose id is lower than the next id to remove and skips one matching pair
                // for each removal entry.
                removalList.Sort(
                    (Pair<long, BehaviourAfterRecovery> x, Pair<long, BehaviourAfterRecovery> y) =>
                    {
                        return x.Key.CompareTo(y.Key);
                    }
                );
                var newList = new List<Pair<ICrashRecoveryInfo, long>>();
                // Example: a list with ids 1, 3, 5, 7 and removals 3 and 6 copies 1, disposes and
                // skips 3, copies 5, finds 7 is not 6, then copies the rest, giving 1, 5, 7.
                int j = 0;
                for (int i = 0; i < removalList.Count; ++i)
                {
                    long idOfRemoved = removalList[i].Key;
                    while (j < _recoveryInfoList.Count && _recoveryInfoList[j].Value < idOfRemoved)
                    {
                        newList.Add(_recoveryInfoList[j]);
                        ++j;
                    }
                    if (j < _recoveryInfoList.Count)
                    {
                        if (_recoveryInfoList[j].Value == idOfRemoved)
                        {
                            _recoveryInfoList[j].Key.Dispose();
                            ++j;
                        }
                    }
                    // Once the list is used up, the remaining removal ids cannot match anything.
                    if (j >= _recoveryInfoList.Count)
                        break;
                }
                while (j < _recoveryInfoList.Count)
                {
                    newList.Add(_recoveryInfoList[j]);
                    ++j;
                }
                // The list is replaced rather than edited in place, and the new list stays in id
                // order, so the sorted flag stays valid.
                _recoveryInfoList = newList;
            }
        }

        private void SortRecoveryInfoListIfNecessary()
        {
            if (!_isListSorted)
            {
                _recoveryInfoList.Sort(InfoListIdComparer.Instance);
                _isListSorted = true;
            }
        }

        #endregion

        /// <summary>
        /// Only the database helper is released; the records still held in the list are not
        /// disposed here.
        /// </summary>
        public void Dispose()
        {
            _dbHelper.Dispose();
        }
    }
}
