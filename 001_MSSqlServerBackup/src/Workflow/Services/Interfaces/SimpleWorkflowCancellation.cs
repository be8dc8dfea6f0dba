/*
 * Keeps one BackupTaskActionsTokens per string key in a concurrent dictionary and routes control
 * actions, cancel checks and pause handling to it. It also caps how many keyed backups run at
 * once: AddRunningBackupTask blocks, polling every 3 seconds, until the running list is below
 * MultiDbBackupOptions.MULTI_DB_TASK_MAX_CONCURRENT_DB_BACKUP_TASKS, and a paused task gives its
 * slot back until it is resumed. AddUserAuthToken has to run before CreateTokensForKey, and
 * CreateTokensForKey before AddRunningBackupTask, which only admits keys with tokens.
 * EnsureCancellationTokenIsRemoved frees both the tokens and the slot.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CoreStructure;
using CoreStructure.MultiDatabaseBacup;
using CoreStructure.NetworkBackupErrorLimiter;
using MSSqlServerBackup.Exceptions;
using NLog;
using RsyncCommunication;
using ILogger = NLog.ILogger;

namespace MSSqlServerBackup.Workflow.Services.Interfaces
{
    public class SimpleWorkflowCancellation : IWorkflowCancellation, IBackupTaskActions, IWorkflowCancellationCreateCancel
    {
        private readonly ILogger _logger;

        //key -> TaskId
        //Another way of achieving the same without a Concurrent Dictionary is to create explicit Get, Add and Remove implementations. But it works, and thread-safetyness is handled without explicit locking.
        private readonly ConcurrentDictionary<string, BackupTaskActionsTokens> _backupTaskActionsTokens =
            new ConcurrentDictionary<string, BackupTaskActionsTokens>();

        /// <summary>
        /// Keys currently holding a concurrency slot; read and changed only while holding
        /// _lockerRunningTask.
        /// </summary>
        private readonly List<string> _runningBackupTask = new List<string>();
        private readonly object _lockerRunningTask = new object();

        /// <summary>
        /// Set by AddUserAuthToken and passed to each tokens object created afterwards; tokens
        /// created earlier keep the source they were given.
        /// </summary>
        private CancellationTokenSource _userAuthCancellationToken;

        public SimpleWorkflowCancellation(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Applies the action to the key's tokens; it returns false only when the key is unknown,
        /// and true otherwise, including for actions the switch does not handle.
        /// </summary>
        public bool BackupTaskAction(TaskControlAction action, string key)
        {
            var tokensFound = _backupTaskActionsTokens.TryGetValue(key, out var backupTaskActionTokens);

            if (!tokensFound)
            {
                return false;
            }

            switch (action)
            {
                case TaskControlAction.Cancel:
                    backupTaskActionTokens.Cancel();
                    break;
                case TaskControlAction.NetworkCancel:
                    backupTaskActionTokens.Cancel(CancelBackupReason.NetworkErrorsLimit);
                    break;
                case TaskControlAction.Pause:
                    backupTaskActionTokens.Pause();
                    break;
                case TaskControlAction.Resume:
                    backupTaskActionTokens.Resume();
                    break;
            }

            return true;
        }

        /// <summary>
        /// An unknown key gets CancellationToken.None, which never signals, so a caller holding it
        /// won't see a cancel for that key.
        /// </summary>
        public CancellationToken GetCancellationToken(string key)
        {
            _logger.Trace("{message} {key}", "retrieving token", key);

            var tokensFound = _backupTaskActionsTokens.TryGetValue(key, out var item);

            if (tokensFound)
            {
                return item.CancelToken.Token;
            }

            _logger.Warn("{message} {key}", "Could not find cancellation token for backup", key);
            return CancellationToken.None;
        }

        public void AddUserAuthToken(CancellationTokenSource token)
        {
            _logger.Trace("{message}", "Add user auth token");
            _userAuthCancellationToken = token;
        }

        public CancellationToken GetUserAuthCancellationToken()
        {
            return _userAuthCancellationToken.Token;
        }

        /// <summary>
        /// When the key is already present, AddOrUpdate calls ThrowIfItemExists, so registering the
        /// same key twice throws rather than replacing tokens another thread may be polling. The
        /// user-auth source must already be set, since the tokens check it on every poll.
        /// </summary>
        public CancellationToken CreateTokensForKey(string key)
        {
            _logger.Trace("{message} {key}", "creating backup task actions tokens", key);
            var tasksActionsTokens = new BackupTaskActionsTokens(_userAuthCancellationToken);

            _backupTaskActionsTokens.AddOrUpdate(key, tasksActionsTokens, ThrowIfItemExists);

            return tasksActionsTokens.CancelToken.Token;
        }

        public void AddRunningBackupTask(string key)
        {
            _logger.Info("{message} {workflowTaskId}", "Adding token to running backup tasks", key);

            // Polls until the key is admitted; the sleep happens outside the lock so other keys
            // can be added or removed meanwhile.
            while (true)
            {
                lock (_lockerRunningTask)
                {
                    // Example: with a limit of 2 and two keys listed, a third caller keeps
                    // sleeping until EnsureCancellationTokenIsRemoved or a pause removes one of
                    // them.
                    if (MultiDbBackupOptions.MULTI_DB_TASK_MAX_CONCURRENT_DB_BACKUP_TASKS > _runningBackupTask.Count())
                    {
                        //we need to check if task backup was cancelled while wait for his turn
                        var tokensFound = _backupTaskActionsTokens.TryGetValue(key, out var backupTaskActionTokens);
                        // A key is admitted only if it has tokens and is either not paused or
                        // already cancelled, so a cancelled task is let through while a paused one
                        // keeps waiting; a key without tokens is never admitted.
                        if (tokensFound && (!backupTaskActionTokens.PauseToken.IsCancellationRequested ||
                            backupTaskActionTokens.CancelToken.IsCancellationRequested))
                        {
                            _runningBackupTask.Add(key);
                            break;
                        }
                    }
                }

                Thread.Sleep(3000);
            }
        }

        /// <summary>
        /// Calling this again, or for a key never registered, changes nothing, since both removals
        /// just find no entry.
        /// </summary>
        public void EnsureCancellationTokenIsRemoved(string key)
        {
            _logger.Debug("{message} {key}", "ensuring backup task actions tokens are removed", key);

            _backupTaskActionsTokens.TryRemove(key, out _);

            lock (_lockerRunningTask)
            {
                _runningBackupTask.Remove(key);
            }
        }

        /// <summary>
        /// A paused task first releases its slot so another backup can run, then blocks inside the
        /// tokens' own method until resumed. After that it queues again through
        /// AddRunningBackupTask, which may block further if all slots are taken. A cancel throws
        /// from the tokens' method and leaves the slot as it was, unless the pause branch already
        /// freed it.
        /// </summary>
        public void PerformBackupTaskActionIfNeeded( string backupProcessKey)
        {
            var tokensFound = _backupTaskActionsTokens.TryGetValue(backupProcessKey, out var backupTaskActionTokens);

            if (!tokensFound)
            {
                // An unknown key is only logged, and no pause or cancel is applied.
                _logger.Warn("{message} {workflowTaskId}", "Cannot find actions token", backupProcessKey);
                return;
            }

            if (backupTaskActionTokens.PauseToken.IsCancellationRequested)
            {
                _logger.Info("{message} {workflowTaskId}", "Removing token from running backup tasks", backupProcessKey);

                lock (_lockerRunningTask)
                {
                    _runningBackupTask.Remove(backupProcessKey);
                }
            }

            var isPausedAndResumed = backupTaskActionTokens.PerformBackupTaskActionIfNeeded();

            if (isPausedAndResumed)
            {
                AddRunningBackupTask(backupProcessKey);
            }
        }

        /// <summary>
        /// Unlike PerformBackupTaskActionIfNeeded, this only throws on cancel and never waits on a
        /// pause; an unknown key returns without doing anything.
        /// </summary>
        public void ThrowIfCancelIsRequested(string backupProcessKey)
        {
            var tokensFound = _backupTaskActionsTokens.TryGetValue(backupProcessKey, out var backupTaskActionTokens);

            if (!tokensFound)
            {
                return ;
            }

            backupTaskActionTokens.CancelIfRequested();
        }

        /// <summary>
        /// Update callback for AddOrUpdate that always throws, so CreateTokensForKey can only add
        /// keys.
        /// </summary>
        private static V ThrowIfItemExists<K, V>(K _, V __)
        {
            throw new Exception();
        }
    }
}
