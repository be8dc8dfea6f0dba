/*
 * Flat record of one file backup: local path and name, remote and parent folder ids, the schedule
 * GUID, last and next backup times, state and filter. Encrypted is held as a long, not a bool.
 */
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.MultiBackupTask.State.Model;
using System;

namespace CoreStructure.ApiContracts.ApiResponses
{
	public class FileBackupResponse
    {
        public long Id { get; set; }
        public long? BackupRemoteId { get; set; }
        public string FileName  { get; set; }
        public string LocalFilePath { get; set; }
        public Guid ScheduleApiId { get; set; }
        public DateTime? LastBackupDate { get; set; }
        public DateTime? NextBackupDate { get; set; }

        public long? ParentFolderCloudId { get; set; }
        public long Encrypted { get; set; }
        public long? CredentialsId { get; set; }
        public MajorState State { get; set; }
        public FileFilterApiModel Filter { get; set; }
    }
}
