/*
 * A file backup task that pairs a local path with a target remote path and adds settings to
 * IBackupTask: schedule, filter, credentials, port, VSS, hash checking, two-way sync and a backup
 * counter. Links to other records, such as the schedule, filter, parent folder and multi-file
 * task, are held as nullable ids.
 */
using GarraNia.Paths;

namespace BaseStructures
{
    public interface ISynchronizationRoot : IBackupTask
    {
        long Id { get; set; }
        IBardLocalPath LocalPath { get; }
        IBardVisualRemotePath TargetRemotePath { get; }
        long? IdSchedule { get; set; }
        long? FilterID { get; set; }
        bool ForceVSS { get; set; }
        int? CredentialsId { get; set; }
        bool TwoWaySync { get; set; }
        bool ForceHashsum { get; set; }
        long? Port { get; set; }
        long BackupCounter { get; set; }
        bool ActiveSyncNeeded { get; set; }
        long? ParentFolderCloudId { get; }
        long? MultiFileTaskId { get; }
    }
}
