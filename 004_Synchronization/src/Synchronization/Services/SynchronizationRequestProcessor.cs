/*
 * Runs the pending synchronization requests of an observed root, choosing them by exact runtime
 * type. The work has three phases: requests are collected while the root's request lock is held,
 * executed after the lock is released, and then disposed and removed from the root. During
 * collection, unbound requests are bound to the transfer group, newly recovered ones get a source
 * connection, and completed or disposed ones are marked for removal. A SourceAccessException or
 * UserCanceledException unbinds the whole batch and is rethrown, so cleanup is skipped for that
 * call. Any other exception unbinds only the failing request, and the loop goes on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.CredentialsStore;
using CoreStructure.MultiBackupTask.State;
using CoreStructure.ServiceModels.FileBackup;
using CoreStructure.SourceAccess.Exceptions;
using CoreStructure.TransferTasksManagement;
using GarraNia.Paths;
using NLog;
using RsyncCommunication.Exceptions;
using Synchronization.ObserversCommon.Enums;
using Synchronization.ObserversCommon.Models;
using Synchronization.ObserversCommon.SynchronizationRequests;
using ISynchronizationRequestProcessor = Synchronization.Interfaces.ISynchronizationRequestProcessor;

namespace Synchronization.Services
{
    public class SynchronizationRequestProcessor : ISynchronizationRequestProcessor
    {
        private readonly ILogger _logger;
        private readonly ISourceAccessManager _accessManager;
        private readonly ICredentialsStore _credentialsStore;

        public SynchronizationRequestProcessor(
            ILogger logger,
            ISourceAccessManager accessManager,
            ICredentialsStore credentialsStore)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _accessManager = accessManager ?? throw new ArgumentNullException(nameof(accessManager));
            _credentialsStore = credentialsStore ?? throw new ArgumentNullException(nameof(credentialsStore));
        }

        public void SatisfyRequests(
            IBardLocalPath localPath,
            ObservedRoot synchronizedRoot,
            ITransferGroup transferGroup,
            ITransferToken transferToken,
            IFileBackupStateMonitor monitor,
            Type[] types,
            PathExistenceCheckCache pathExistenceCheckCache = null)
        {
            // The removal set is filled both during collection and after execution; sets keep each
            // request at most once.
            var removalList = new HashSet<ISynchronizationRequest>();
            var executionList = new HashSet<ISynchronizationRequest>();

            CollectRequestsForProcessing(localPath, synchronizedRoot, transferGroup, types, removalList, executionList);

            ProcessCollectedRequests(executionList, transferToken, monitor, removalList, pathExistenceCheckCache);

            CleanupRemovedRequests(removalList, synchronizedRoot);
        }

        private void CollectRequestsForProcessing(IBardLocalPath localPath, ObservedRoot synchronizedRoot,
            ITransferGroup transferGroup, Type[] types, HashSet<ISynchronizationRequest> removalList,
            HashSet<ISynchronizationRequest> executionList)
        {
            lock (synchronizedRoot.SynchronizationRequestLock)
            {
                foreach (var executedRequest in synchronizedRoot.SynchronizationRequests)
                {
                    // The match uses GetType, so only the exact listed types are selected and
                    // subclasses of them are not.
                    if (!types.Contains(executedRequest.GetType()))
                        continue;
                    // Unbound requests are bound only when a group is given, and each gets its own
                    // preparing handle from that group; with a null group they stay unbound.
                    if (transferGroup != null && executedRequest.State == SynchronizationRequestState.Unbinded)
                    {
                        executedRequest.Bind(transferGroup, transferGroup.CreatePreparingHandle());
                        executionList.Add(executedRequest);
                    }
                    else if (executedRequest.State == SynchronizationRequestState.Completed ||
                             executedRequest.State == SynchronizationRequestState.Disposed)
                    {
                        // Finished requests are only marked here and are disposed in the cleanup
                        // phase, after execution.
                        removalList.Add(executedRequest);
                    }
                    else if (executedRequest.State == SynchronizationRequestState.BindedNewlyRecovered)
                    {
                        // Credentials are looked up only when the root node has a CredentialsId,
                        // and otherwise null is used.
                        var credentials = synchronizedRoot.RootNode.CredentialsId.HasValue
                            ? _credentialsStore.TryFindCredentials(synchronizedRoot.RootNode.CredentialsId.Value)
                            : null;
                        // Without a group a new connection is created for the local path, and with
                        // a group its existing SourceConnection is reused. Requests in states not
                        // handled above are left untouched.
                        var connection = transferGroup == null
                            ? _accessManager.CreateConnection(localPath, credentials)
                            : transferGroup.SourceConnection;
                        executedRequest.BoundedGroup.SourceConnection = connection;
                        executionList.Add(executedRequest);
                    }
                }
            }
        }

        private void ProcessCollectedRequests(HashSet<ISynchronizationRequest> executionList,
            ITransferToken transferToken, IFileBackupStateMonitor monitor, HashSet<ISynchronizationRequest> removalList,
            PathExistenceCheckCache pathExistenceCheckCache = null)
        {
            foreach (var executedRequest in executionList)
            {
                try
                {
                    // Only a RemoveRequest result marks the request for cleanup; any other result
                    // keeps it on the root for a later pass.
                    if (executedRequest.TrySatisfyRequest(transferToken, monitor, pathExistenceCheckCache) ==
                        AfterSatisfactionTrying.RemoveRequest)
                    {
                        removalList.Add(executedRequest);
                    }
                }
                catch (SourceAccessException sourceAccessException)
                {
                    // Every collected request is unbound, including ones already satisfied, and
                    // the rethrow ends SatisfyRequests before CleanupRemovedRequests runs.
                    HandleSourceAccessException(executionList, sourceAccessException);
                    throw;
                }
                catch (UserCanceledException userCanceledException)
                {
                    // Handled like the source access case: the whole batch is unbound, and the
                    // exception propagates to the caller.
                    HandleUserCanceledException(executionList, userCanceledException);
                    throw;
                }
                catch (Exception e)
                {
                    // The exception is swallowed after unbinding only this request, so the
                    // remaining requests still run.
                    HandleGenericException(executedRequest, e);
                }
            }
        }

        private void HandleSourceAccessException(HashSet<ISynchronizationRequest> executionList,
            SourceAccessException e)
        {
            foreach (var request in executionList)
            {
                request.Unbind();
                _logger.Error(e, "{message} {path}", "Error while trying satisfy request",
                    request?.LocalPath?.FullPath);
            }
        }

        private void HandleUserCanceledException(HashSet<ISynchronizationRequest> executionList, UserCanceledException e)
        {
            foreach (var request in executionList)
            {
                request.Unbind();
                _logger.Error(e, "{message} {path}", "Error while trying satisfy request",
                    request?.LocalPath?.FullPath);
            }
        }

        private void HandleGenericException(ISynchronizationRequest executedRequest, Exception e)
        {
            executedRequest.Unbind();
            _logger.Error(e, "{message} {path}", "Error while trying satisfy request",
                executedRequest?.LocalPath?.FullPath);
        }

        private void CleanupRemovedRequests(HashSet<ISynchronizationRequest> removalList, ObservedRoot synchronizedRoot)
        {
            foreach (var removedRequest in removalList)
            {
                // Each request is disposed before it is taken off the root.
                removedRequest.Dispose();
                synchronizedRoot.RemoveSynchronizationRequest(removedRequest);
            }
        }
    }
}
