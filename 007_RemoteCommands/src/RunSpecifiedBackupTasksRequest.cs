/*
 * Payload of the runBackupTasks command: which task ids to run and the backup type, which must be
 * Differential or Full.
 */
using System.Collections.Generic;
using CoreStructure.TaskScheduler;

namespace RemoteCommands
{
    internal class RunSpecifiedBackupTasksRequest
    {
        public List<string> TaskIds { get; set; }
        public DBBackupOptions.DBBackupType BackupType { get; set; }
    }
}
