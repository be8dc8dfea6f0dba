/*
 * Pairs a multi-database task with an untyped state object in two readonly fields set once.
 */
using SynchDb.Models;

namespace MSSqlServerBackup
{
    public class MultiDbTaskInformation
    {
        public readonly MultiDbTask Task;
        public readonly object State;

        public MultiDbTaskInformation(MultiDbTask task, object state)
        {
            Task = task;
            State = state;
        }
    }
}
