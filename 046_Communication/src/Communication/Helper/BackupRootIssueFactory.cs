using System;
using System.Collections.Generic;
using System.Linq;
using Communication.BackupTasks.Models;
using CoreStructure.MultiBackupTask.State;
using CoreStructure.MultiBackupTask.State.Model;
using CoreStructure.MultiBackupTask.State.Model.TransferInfo;
using static CoreStructure.MultiTaskTransferInformation.Model.StateEvent;

namespace Communication.Helper;

/// <summary>
/// Factory class for creating backup root ids with errors and warnings based on <see cref="IMultiItemStateMonitor{TTaskId,TItemKey,TItemState}"/>
/// </summary>
public static class BackupRootIssueFactory
{
    /// <summary>
    /// Creates list of <see cref="BackupRoot"/> with reasons based on <see cref="IMultiItemStateMonitor{TTaskId,TItemKey,TItemState}"/>
    /// </summary>
    /// <param name="monitor">state monitor</param>
    public static List<BackupRootIssue> Create(IMultiItemStateMonitor<Guid, long, ITransferInfo> monitor)
    {
        // Warnings and errors are read separately, so a backup root may appear in either map or
        // both.
        var warnings = monitor.GetBackupWarnReasons();
        var errors = monitor.GetBackupErrorReasons();
        // The union of both key sets gives one issue per root; a root missing from one map gets an
        // empty list for that side, never null.
        return errors.Keys.Union(warnings.Keys).Select(key => new BackupRootIssue
        {
            BackupRootId = key,
            Errors = errors.TryGetValue(key, out var errorReasons) ? errorReasons : [], Warnings = warnings.TryGetValue(key, out var warningReasons) ? warningReasons : []
        }).ToList();
    }

    /// <summary>
    /// Creates backup-root level issues from monitor data and, when provided, a
    /// task-level issue that is not associated with a concrete source directory.
    ///
    /// Every requested backup root receives the same task-level issue.
    /// </summary>
    public static List<BackupRootIssue> Create(
        IMultiItemStateMonitor<Guid, long, ITransferInfo> monitor,
        IEnumerable<long> taskBackupRootIds,
        TaskLevelBackupIssue? taskLevelIssue = null)
    {
        // Each issue gets fresh lists so that attaching a task-level reason below never adds to
        // lists owned by the monitor's result.
        var issuesByBackupRootId = Create(monitor)
            .ToDictionary(issue => issue.BackupRootId, CopyWithOwnReasonLists);

        // With no task-level issue or no root ids, the result is just the copied monitor issues.
        if (taskLevelIssue is null || taskBackupRootIds is null)
            return issuesByBackupRootId.Values.ToList();

        // Distinct keeps a repeated root id from being processed twice, though the Contains check
        // below would also stop a duplicate reason.
        foreach (var backupRootId in taskBackupRootIds.Distinct())
            AttachTaskLevelIssue(issuesByBackupRootId, backupRootId, taskLevelIssue);

        return issuesByBackupRootId.Values.ToList();
    }

    private static BackupRootIssue CopyWithOwnReasonLists(BackupRootIssue issue)
    {
        return new BackupRootIssue
        {
            BackupRootId = issue.BackupRootId,
            Errors = new List<IssueReason>(issue.Errors),
            Warnings = new List<IssueReason>(issue.Warnings)
        };
    }

    private static void AttachTaskLevelIssue(
        IDictionary<long, BackupRootIssue> issuesByBackupRootId,
        long backupRootId,
        TaskLevelBackupIssue taskLevelIssue)
    {
        // A requested root with no monitor issues still gets an entry, so every requested root
        // carries the task-level reason.
        if (!issuesByBackupRootId.TryGetValue(backupRootId, out var backupRootIssue))
        {
            backupRootIssue = new BackupRootIssue
            {
                BackupRootId = backupRootId,
                Errors = new List<IssueReason>(),
                Warnings = new List<IssueReason>()
            };
            issuesByBackupRootId[backupRootId] = backupRootIssue;
        }

        var target = taskLevelIssue.IsError ? backupRootIssue.Errors : backupRootIssue.Warnings;
        // Contains relies on IssueReason equality; a reason already reported by the monitor is not
        // added a second time.
        if (!target.Contains(taskLevelIssue.Reason))
            target.Add(taskLevelIssue.Reason);
    }
}

/// <summary>
/// A failure known at task level that has no per-file reason available.
/// </summary>
public sealed class TaskLevelBackupIssue
{
    public IssueReason Reason { get; }
    public bool IsError { get; }

    /// <summary>
    /// Construction goes only through Error or Warning, so IsError always matches the factory used.
    /// </summary>
    private TaskLevelBackupIssue(IssueReason reason, bool isError)
    {
        Reason = reason;
        IsError = isError;
    }

    public static TaskLevelBackupIssue Error(IssueReason reason) => new(reason, true);

    public static TaskLevelBackupIssue Warning(IssueReason reason) => new(reason, false);
}
