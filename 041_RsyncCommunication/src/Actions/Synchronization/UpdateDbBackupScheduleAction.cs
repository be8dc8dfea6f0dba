/*
 * Assigns a schedule, given by Guid, to a database backup task. The task id and schedule Guid go
 * into one UpdateDatabaseBackupSchedulePackageV2, which is handed to the single-package base
 * action.
 */
using Helpers;
using RSyncLib.DataPackages;
using RSyncLib.DataPackages.InitTaskPackages.SQLBackupPackages;
using System;
using NLog;

namespace RsyncCommunication.Actions.Synchronization
{
    public class UpdateDbBackupScheduleAction : SendSinglePackageRSyncAction
    {
        public UpdateDbBackupScheduleAction(ILoggedUserContext context, long dbTaskId, Guid scheduleGuid, ILogger logger) :
            base(context, new UpdateDatabaseBackupSchedulePackageV2(dbTaskId, scheduleGuid), logger)
        {

        }
    }
}
