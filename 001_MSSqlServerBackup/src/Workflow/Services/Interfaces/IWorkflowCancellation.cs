/*
 * Splits cancellation handling into two interfaces. One extends the backup task actions to expose
 * a user-auth token and per-key cancel checks and cleanup. The other creates per-key tokens,
 * registers running tasks and auth sources, and applies control actions.
 */
using CoreStructure;
using System.CodeDom.Compiler;
using System.Threading;

namespace MSSqlServerBackup.Workflow.Services.Interfaces;

public interface IWorkflowCancellation : IBackupTaskActions
{
    CancellationToken GetUserAuthCancellationToken();
    void EnsureCancellationTokenIsRemoved(string key);
    void ThrowIfCancelIsRequested(string backupProcessKey);
}

public interface IWorkflowCancellationCreateCancel
{
    CancellationToken CreateTokensForKey(string key);
    void AddRunningBackupTask(string key);
    void AddUserAuthToken(CancellationTokenSource token);
    bool BackupTaskAction(TaskControlAction action, string backupTaskKey);
}
