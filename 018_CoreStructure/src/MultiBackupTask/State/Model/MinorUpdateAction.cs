/*
 * Captures an action's index, progress and elapsed seconds, read through the action's State, for
 * minor updates.
 */
using System;

namespace CoreStructure.MultiBackupTask.State.Model
{
    public class MinorUpdateAction
    {
        public readonly int Index;
        public readonly ActionMinorUpdateState State;
        public MinorUpdateAction(BackupAction action)
        {
            State = new ActionMinorUpdateState(action.Progress, action.State.DurationSeconds);
            Index = action.Index;
        }
    }
}
