/*
 * Shapes the response to a request that starts backup tasks. Each task entry has a backup id, a
 * date, a target and an optional error, and the list wrapper has its own error. An error may carry
 * conflicts listing task ids with an optional reason.
 */
using System;
using System.Collections.Generic;
using Helpers.Enums;
using static Communication.BackupTasks.StartBackupTaskResponseError;

namespace Communication.BackupTasks {
    public class StartBackupTaskResponseError {
        public enum Reason {
            Unknown = 0,

            ItemNotFound = 1
        }

        public ErrorParams Params { get; set; }

        public string SpecificType { get; set; }

        /// <summary>
        /// Typed as object, so this class fixes no shape for its content.
        /// </summary>
        public object Type { get; set; }

        public Guid Id { get; set; }

        public class ErrorParams {
            public class Conflict {
                public Guid TaskId { get; set; }
                /// <summary>
                /// Nullable, so a conflict may come without a reason; Unknown is 0 and ItemNotFound
                /// is 1.
                /// </summary>
                public Reason? Reason { get; set; }
            }
            public List<Conflict> Conflicts { get; set; }
        }
    }

    public class StartBackupTaskInfo {
        public Guid BackupTaskId { get; set; }

        public Guid BackupId { get; set; }

        public DateTime BackupDate { get; set; }

        public TargetInfo Target { get; set; }

        public StartBackupTaskResponseError Error { get; set; }

        public class TargetInfo {
            public TargetType Type { get; set; }

            public long FileId { get; set; }
        }
    }

    public class StartBackupTaskInfoBackupTasksResponse {
        public List<StartBackupTaskInfo> Tasks { get; set; }

        public StartBackupTaskResponseError Error { get; set; }
    }
}
