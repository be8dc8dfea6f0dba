/*
 * Collects the run result of each task, keyed either by a multi-task Guid or by a file task string
 * id. Each TaskRunInfo fills exactly one of the two ids and leaves the other null.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System;

namespace MSSqlServerBackup {
    public class TaskRunInfo {
        public readonly TRunResult RunResult;
        public readonly Guid? MultiTaskApiId;
        public readonly string FileTaskApiId;

        public TaskRunInfo(Guid taskApiId, TRunResult result) {
            MultiTaskApiId = taskApiId;
            RunResult = result;
        }

        public TaskRunInfo(string fileTaskApiId, TRunResult result) {
            FileTaskApiId = fileTaskApiId;
            RunResult = result;
        }
    }

    public class TasksRunResult : ITasksRunResults {
        private readonly List<TaskRunInfo> _runInfos = new List<TaskRunInfo>();
        /// <summary>
        /// Returns a fresh immutable copy on each read, so later AddInfo calls do not change a list
        /// already handed out.
        /// </summary>
        public IImmutableList<TaskRunInfo> RunInfos {
            get {
                return _runInfos.ToImmutableList();
            }
        }

        public void AddInfo(Guid taskApiId, TRunResult result) {
            this._runInfos.Add(new TaskRunInfo(taskApiId, result));
        }

        public void AddInfo(string taskApiId, TRunResult result) {
            this._runInfos.Add(new TaskRunInfo(taskApiId, result));
        }

        /// <summary>
        /// Appends the given infos as they are, with no check for duplicates.
        /// </summary>
        public void AddInfoRange(IEnumerable<TaskRunInfo> infos) {
            this._runInfos.AddRange(infos);
        }

    }
}
