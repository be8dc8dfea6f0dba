/*
 * Minor backup state, holding progress and action outcome counts, extended with a readonly overall
 * status.
 */
using CoreStructure.MultiBackupTask.State.Model;
using System;

namespace CoreStructure
{
    using ApiControllers;
    using Newtonsoft.Json;

    public class BackupRecentState : BackupMinorState
    {
        public readonly Status Status;

        public BackupRecentState(Status status, Progress progress, ActionOutcomeCounts actionOutcomeCounts)
        : base(progress, actionOutcomeCounts)
        {
            this.Status = status;
        }
    }
}
