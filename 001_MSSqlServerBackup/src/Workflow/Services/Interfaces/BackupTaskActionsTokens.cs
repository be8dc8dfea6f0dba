/*
 * Per-task control flags for pause, resume and cancel, built on cancellation token sources that
 * one thread signals and the backup thread polls. Pause and Resume each signal one source and
 * replace the other, so each pause cycle starts from unsignalled sources. The backup thread calls
 * PerformBackupTaskActionIfNeeded: it throws when a cancel was requested and, when paused, blocks
 * in 3-second polls until resumed or cancelled. A shared user-auth source acts as an extra cancel
 * signal for every task built with it.
 */
using System.Threading;
using CoreStructure.NetworkBackupErrorLimiter;
using MSSqlServerBackup.Exceptions;
using RsyncCommunication;

namespace MSSqlServerBackup.Workflow.Services.Interfaces
{
    public class BackupTaskActionsTokens
    {
        /// <summary>
        /// Shared across tasks; its cancellation is checked wherever CancelToken is, and it also
        /// ends a pause wait.
        /// </summary>
        private readonly CancellationTokenSource _userAuthCancellationToken;
        private CancelBackupReason _cancelBackupReason;

        public CancellationTokenSource CancelToken { get; }
        public CancellationTokenSource PauseToken { get; private set; }
        public CancellationTokenSource ResumeToken { get; private set; }

        public BackupTaskActionsTokens(CancellationTokenSource userAuthCancellationToken)
        {
            _userAuthCancellationToken = userAuthCancellationToken;

            ResumeToken = new CancellationTokenSource();
            PauseToken = new CancellationTokenSource();
            CancelToken = new CancellationTokenSource();
        }

        public void Pause()
        {
            PauseToken.Cancel();
            // A fresh ResumeToken means a Resume from an earlier cycle can't end this new pause at
            // once.
            ResumeToken = new CancellationTokenSource();
        }

        public void Resume()
        {
            ResumeToken.Cancel();
            PauseToken = new CancellationTokenSource();
        }

        public void Cancel(CancelBackupReason cancelBackupReason = CancelBackupReason.UserCancelled)
        {
            CancelToken.Cancel();
            // CancelIfRequested reads this reason to choose which exception type to throw.
            _cancelBackupReason = cancelBackupReason;
        }

        public bool PerformBackupTaskActionIfNeeded()
        {
            CancelIfRequested();

            if (!PauseToken.IsCancellationRequested)
                return false;

            WaitForResumeOrCancel();
            return true;
        }

        private void WaitForResumeOrCancel()
        {
            while (true)
            {
                Thread.Sleep(3000);

                if (ResumeToken.IsCancellationRequested || _userAuthCancellationToken.IsCancellationRequested)
                {
                    // Both sources are replaced so the next Pause starts unsignalled; a user-auth
                    // cancellation also leaves the wait here, returning to the caller instead of
                    // throwing.
                    RenewPauseAndResumeTokens();
                    break;
                }

                CancelIfRequested();
            }
        }

        private void RenewPauseAndResumeTokens()
        {
            PauseToken = new CancellationTokenSource();
            ResumeToken = new CancellationTokenSource();
        }
        
        public void CancelIfRequested()
        {
            if (CancelToken.IsCancellationRequested || _userAuthCancellationToken.IsCancellationRequested)
            {
                switch (_cancelBackupReason)
                {
                    case CancelBackupReason.UserCancelled:
                        throw new UploadCancelledByUserException();
                    case CancelBackupReason.NetworkErrorsLimit:
                        throw new UploadCancelledByNetworkErrorsException();
                }
            }
        }
    }
}
