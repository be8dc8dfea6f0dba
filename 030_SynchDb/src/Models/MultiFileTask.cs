/*
 * Holds one stored file backup task with its schedule, filter, credentials and root folders, and
 * converts it into the FileBackupApiGetModel. RootNodes are the per-path records that carry each
 * LocalPath and point back through MultiFileTaskId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Communication.BackupTasks.Models;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.ApiContracts.ApiResponses;
using Helpers.Enums;
using SynchDb.Models.NewSchedules;
using ScopeType = Helpers.Enums.ScopeType;

namespace SynchDb.Models {
  public class MultiFileTask : SoftDeleteEntity {
    public long Id { get; set; }

    public Guid ApiID { get; set; }
    public FileTaskTypeEnum SpecificType { get; set; }
    public string Name { get; set; }

    public bool Encrypt { get; set; }

    public string Description { get; set; }
    public bool Active { get; set; }

    public string NetworkAddress { get; set; }
    public long? Port { get; set; }

    public ProtocolType? Protocol { get; set; }

    public ScopeType ScopeType { get; set; }

    public Retention Retention { get; set; }

    public long? SchedulesId { get; set; }

    public virtual NewSchedule Schedules { get; set; }

    public long? FilterId { get; set; }

    public FileBackupFilter Filter { get; set; }

    public int? CredentialsId { get; set; }

    public Credentials Credentials { get; set; }

    public long? ParentFolderCloudId { get; set; }

    public List<RootNode> RootNodes { get; set; }

    /// <summary>
    /// The API model gets ApiID as its Id, not the database key. Related parts are null-propagated:
    /// a missing schedule gives a ScheduleAPIModel with a null id, and missing RootNodes pass a
    /// null path list. A missing Retention or Filter leaves that field null. The subtype comes from
    /// the caller, not from SpecificType.
    /// </summary>
    public FileBackupApiGetModel ToApiModel(BackupSubtypeEnum subtype) {
      return new FileBackupApiGetModel(subtype) {
        Id = ApiID,
        Name = Name,
        Description = Description,
        Encrypted = Encrypt,
        ScheduleSettings = new ScheduleAPIModel(Schedules?.ApiID),
        Scope = new FilesScopeApiModel(RootNodes?.Select(m => m.LocalPath).ToList(), ScopeType, NetworkAddress,
          Protocol),
        Retention = Retention?.ToApiModel(),
        Filter = Filter?.ToApiModel()
      };
    }
  }
}
