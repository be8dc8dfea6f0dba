/*
 * Turns an exception raised while searching backup changes for a root node into an error outcome.
 * The exception is first matched to an issue reason. The exception's message and that reason are
 * then logged, stored on the transfer group, and sent as transfer info. Both the monitor and the
 * group are set to an Error outcome.
 */
using System;
using System.IO;
using System.Net;
using BackupManagement.SourceAccess.Exceptions;
using BackupManagement.SourceAccess.Exceptions.Common;
using CoreStructure.FunctionalSubsystems.WorkingCopies.Exceptions;
using CoreStructure.MultiBackupTask.State;
using StateEvent = CoreStructure.MultiTaskTransferInformation.Model.StateEvent;
using CoreStructure.SourceAccess.Exceptions;
using CoreStructure.TransferTasksManagement;
using GarraNia.Paths;
using MiddleLayer.Crypt.Exceptions;
using NLog;
using RsyncCommunication.Exceptions;
using Synchronization.Interfaces;

namespace Synchronization.SynchronizationErrors
{
    public class SynchronizationErrorHandler : ISynchronizationErrorHandler
    {
        private readonly ILogger _logger;

        public SynchronizationErrorHandler(ILogger logger)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }
        
        public void HandleSynchronizationException(IFileBackupStateMonitor monitor, ITransferGroup transferGroup,
            IBardLocalPath localPath, Exception exception)
        {
            var issueReason = DetermineIssueReason(exception);
            
            HandleError(monitor, transferGroup, localPath, exception.Message, issueReason);
        }

        private StateEvent.IssueReason DetermineIssueReason(Exception exception)
        {
            // Cases are tested in order and the first match wins. Two different
            // SourceAccessException types appear, one from BackupManagement and one from
            // CoreStructure.
            switch (exception)
            {
                case EncryptionKeyNotFound:
                    return StateEvent.IssueReason.NoEncryptionKey;
                case RootFileNameChangedException:
                    return StateEvent.IssueReason.RootFileNameChanged;
                case AuthorizationException:
                    return StateEvent.IssueReason.IncorrectAuthenticationCredentials;
                case System.IO.FileNotFoundException:
                    return StateEvent.IssueReason.FileNotFound;
                // A BackupManagement SourceAccessException without an inner WebException does not
                // match here and is tested against the remaining cases.
                case BackupManagement.SourceAccess.Exceptions.SourceAccessException sourceAccessException when sourceAccessException.InnerException is WebException webEx:
                    // ProtocolError means the server answered with an error status, which is
                    // reported as FileNotFound; any other status, such as Timeout, counts as a
                    // communication problem.
                    return webEx.Status == WebExceptionStatus.ProtocolError
                        ? StateEvent.IssueReason.FileNotFound
                        : StateEvent.IssueReason.CommunicationWithServicesProblem;
                // This guarded case has to stay before the unguarded CoreStructure case below, or
                // that case would catch every such exception first.
                case CoreStructure.SourceAccess.Exceptions.SourceAccessException webEx
                    when webEx.InnerException is UnauthorizedAccessException ||
                         webEx.InnerException is System.Security.Authentication.InvalidCredentialException:
                    return StateEvent.IssueReason.FileAccessError;
                case CoreStructure.SourceAccess.Exceptions.SourceAccessException webEx:
                    return StateEvent.IssueReason.FileNotFound;
                case NotVSSRelatedFileStreamException:
                    return StateEvent.IssueReason.FileExcludedFromSnapshot;
                case UserCanceledException:
                    return StateEvent.IssueReason.UserCanceled;
                default:
                    return StateEvent.IssueReason.UnknownProblem;
            }
        }

        private void HandleError(IFileBackupStateMonitor monitor, ITransferGroup transferGroup,
            IBardLocalPath localPath, string message, StateEvent.IssueReason issueReason)
        {
            _logger.Error("{message} {localPath} {error} {issueReason}",
                "Error while searching backup changes for root node", localPath?.FullPath, message, issueReason);
            // Both monitor and transferGroup are dereferenced, while localPath is null-guarded
            // only in the log call. Steps: monitor outcome, saved information, issue report, then
            // group outcome.
            monitor.SetOutcomeStatus(transferGroup.TransferGroupId, TransferGroupOutcome.Error);
            transferGroup.SaveInformation(localPath, LogEventType.Error, message);
            transferGroup.SendTransferInfoWithIssueReason(issueReason, StateEvent.IssueType.Error);
            transferGroup.SetOutcome(TransferGroupOutcome.Error);
        }
    }
}
