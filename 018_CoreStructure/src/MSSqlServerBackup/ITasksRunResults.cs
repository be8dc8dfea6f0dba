using System.Collections.Immutable;

namespace MSSqlServerBackup {
    /// <summary>
    /// The results of one request to run backup tasks, one entry a task.
    /// </summary>
    public interface ITasksRunResults {
        IImmutableList<TaskRunInfo> RunInfos { get; }
    }
}
