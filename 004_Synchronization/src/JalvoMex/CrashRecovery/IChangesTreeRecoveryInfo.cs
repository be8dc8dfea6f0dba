/*
 * Recovery data holding synchronization attempt requests, the synchronization time and a quick
 * file-system tree. The factory below creates it with one request for a single local path and
 * transfer group.
 */
using System;
using System.Collections.Generic;
using CoreStructure.CrashRecovery;
using CoreStructure.HighLevel.BGSynchronizationManagement;

namespace JalvoMex.CrashRecovery
{
    internal interface IChangesTreeRecoveryInfo : ISynchronizationProcessRecoveryInfo
    {
        ICollection<ISynchronizationAttemptRequestForRecovery> Requests { get; }
        DateTime SynchronizationTime { get; }
        IQuickFSTree QuickTree { get; }
    }
}
