/*
 * Read model for a file backup task. It combines scope, schedule, retention, filter,
 * authentication, notifications and current state. Type has no setter and is always File, set by
 * the only constructor. SpecificType starts as the given subtype but can be changed.
 */
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.ApiContracts.ApiRequests.Settings;
using CoreStructure.MultiBackupTask.State.Model;
using ApiControllers;
using System;

namespace CoreStructure.ApiContracts.ApiResponses
{
    public class FileBackupApiGetModel 
    {
        /// <summary>
        /// With no setter, a deserializer cannot change this value.
        /// </summary>
        public BackupTypeEnum Type { get; }
        public BackupSubtypeEnum SpecificType { get; set; }
        public Guid Id { get; set; }
        public string Name { get; set; }
        public FilesScopeApiModel Scope { get; set; }
        public ScheduleAPIModel ScheduleSettings { get; set; }
        public RetentionApiModel Retention { get; set; }
        public bool Encrypted { get; set; }
        public MajorState State { get; set; }
        public FileFilterApiModel Filter { get; set; }
        public NetworkAuthentication Authentication { get; set; }
        public string Description { get; set; }

        public NotificationsSettings Notifications { get; set; }

        public FileBackupApiGetModel(BackupSubtypeEnum subtype)
        {
            Type = BackupTypeEnum.File;
            SpecificType = subtype;
        }

    }
}
