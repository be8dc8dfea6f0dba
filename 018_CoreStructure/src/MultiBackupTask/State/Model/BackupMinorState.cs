/*
 * Holds the progress and action outcome counts sent together as one minor update.
 */
using System;

namespace CoreStructure.MultiBackupTask.State.Model
{
    public class BackupMinorState
    {
        public Progress Progress { get; private set; }
        public ActionOutcomeCounts ActionOutcomeCounts { get; private set; }

        public BackupMinorState(Progress progress, ActionOutcomeCounts actionOutcomeCounts)
        {
            Progress = progress;
            ActionOutcomeCounts = actionOutcomeCounts;
        }
    }
}
