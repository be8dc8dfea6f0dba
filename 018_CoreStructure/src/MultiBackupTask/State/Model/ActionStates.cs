/*
 * Holds two snapshots of an action's progress used for state updates. The major snapshot carries
 * status, elapsed seconds, progress and an optional list of issue events. The minor snapshot
 * carries only progress and elapsed seconds. All values are readonly except Issues, which stays
 * assignable after construction and may be null.
 */
using ApiControllers;
using static CoreStructure.MultiTaskTransferInformation.Model.StateEvent;
using CoreStructure.MultiTaskTransferInformation.Model;
using System.Collections.Generic;

namespace CoreStructure.MultiBackupTask.State.Model
{

    public class ActionMajorUpdateState
    {
        public readonly Status Status;
        public readonly long DurationSeconds;
        public readonly Progress Progress;
        public List<StateEvent>? Issues;

        public ActionMajorUpdateState(Status status, long durationSeconds, Progress progress, List<StateEvent>? issues = null)
        {
            this.Status = status;
            this.DurationSeconds = durationSeconds;
            this.Progress = progress;
            Issues = issues;
        }
    }

    public class ActionMinorUpdateState
    {
        public readonly Progress Progress;
        public readonly long DurationSeconds;

        public ActionMinorUpdateState(Progress progress, long durationSeconds)
        {
            this.Progress = progress;
            this.DurationSeconds = durationSeconds;
        }
    }


}
