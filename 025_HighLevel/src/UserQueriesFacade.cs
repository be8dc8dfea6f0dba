/*
 * Answers user-facing queries about backup occurrences and file system handles, and passes
 * per-task network events to the error limiter. Database calls go through
 * PerformActionExceptionHandler. That handler logs any exception as a warning and returns a
 * default value, so callers get null, an empty default or nothing instead of an exception.
 * ObtainFileSystemHandle belongs to another part of this partial class.
 */
using System;
using System.Collections.Generic;
using BaseStructures;
using CoreStructure;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.CachedFileSystem;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.FunctionalSubsystems.LocalDBManagement;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using CoreStructure.HighLevel;
using CoreStructure.HighLevel.Exceptions;
using CoreStructure.NetworkBackupErrorLimiter;
using CoreStructure.RemoteCommunication.Actions.Upload;
using CoreStructure.RemoteCommunication.Rsync;
using GarraNia.Paths;
using RsyncCommunication.Exceptions;
using NLog;
using CoreStructure.Communication.WebServices.Exceptions;
using CoreStructure.HighLevelLogic;
using CoreStructure.RemoteCommunication.Actions;
using CoreStructure.RemoteCommunication.Exceptions;

namespace HighLevel
{
	using Managers;
    public partial class UserQueriesFacade : IUserQueriesFacade, ISimplifiedUserQueriesFacade, IBackupOccurenceQueriesFacade
    {
        private readonly ISynchronizationDatabase _synchroDatabase;
        private readonly ILogger _logger;
        private readonly INetworkBackupErrorLimiter _networkBackupErrorLimiter;
        
        public UserQueriesFacade(ISynchronizationDatabase synchronziationDatabase, ILogger logger,
            INetworkBackupErrorLimiter networkBackupErrorLimiter)
        {
            _logger = logger;
            _networkBackupErrorLimiter = networkBackupErrorLimiter;

            // Only the database is required: a null one throws ArgumentException. The logger and
            // limiter are stored without a check.
            _synchroDatabase = synchronziationDatabase ?? throw new ArgumentException("synchronizationDatabase");

        }

        /// <inheritdoc />
        public IFileSystemHandle GetFileSystemHandle(IBardVisualRemotePath remotePath, long? fileId = null)
        {
            try
            {
                // A given fileId is passed on as a one-element list. Without it the handle is
                // looked up by path alone.
                return fileId.HasValue ? ObtainFileSystemHandle(remotePath, new List<long>() { fileId.Value }) : ObtainFileSystemHandle(remotePath);
            }
            catch (WebServiceFileNotFoundException)
            {
                // Both not-found exceptions map to null, so null means the element does not exist.
                // Any other exception still propagates.
                return null;
            }
            catch (CoreStructure.FunctionalSubsystems.CachedFileSystem.Exception.FileSystemElementNotFoundException)
            {
                return null;
            }
        }

        public IBackupOccurence GetBackupOccurence(Guid guid)
        {
            return PerformActionExceptionHandler(() => _synchroDatabase.GetBackupOccurenceByTransferGroupGuid(guid));
        }

        public IEnumerable<IBackupOccurence> GetNotCompletedBackupOccurences()
        {
            return PerformActionExceptionHandler(() => _synchroDatabase.GetNotCompletedBackupOccurences());
        }

        public void UpdateBackupOccurence(string guid, IBackupOccurence backupOccurence)
        {
            PerformActionExceptionHandler(() => _synchroDatabase.UpdateBackupOccurence(guid, backupOccurence));
        }

        /// <summary>
        /// Any exception is logged as a warning and swallowed. The result is default(T), which is
        /// null for the reference types returned here.
        /// </summary>
        private T PerformActionExceptionHandler<T>(Func<T> action)
        {
            try
            {
                return action.Invoke();
            }
            catch (Exception e)
            {
                _logger.Warn(e);
                return default(T);
            }
        }

        /// <summary>
        /// Runs actions and logs exceptions
        /// </summary>
        private void PerformActionExceptionHandler(Action action)
        {
            // The action is wrapped as a function returning true so the generic handler can be
            // reused. A failed update is therefore only logged and never reported to the caller.
            PerformActionExceptionHandler(() =>
            {
                action.Invoke();
                return true;
            });
        }

        #region Error Limiter
        public void NotifyNetworkIssue(Guid? multiTaskApiId)
        {
            // Without a multi-task id there is nothing to attribute the issue to, so the call is
            // ignored.
            if (multiTaskApiId.HasValue)
            {
                _networkBackupErrorLimiter.NotifyNetworkIssue(multiTaskApiId.Value);
            }
        }
        #endregion

        public void NotifyFileHasBeenSent(Guid? multiTaskApiId)
        {
            // A null id is ignored, just as in NotifyNetworkIssue.
            if (multiTaskApiId.HasValue)
            {
                _networkBackupErrorLimiter.NotifyFileHasBeenSent(multiTaskApiId.Value);
            }
        }
    }
}
