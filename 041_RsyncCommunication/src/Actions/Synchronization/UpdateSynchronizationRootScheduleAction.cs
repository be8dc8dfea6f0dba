/*
 * Changes the schedule of a synchronization root task by sending one package through the
 * single-package base action; the constructor chosen decides the package form.
 */
using Helpers;
using RSyncLib;
using RSyncLib.DataPackages;
using RSyncLib.DataPackages.InitTaskPackages;
using RSyncLib.DataPackages.InitTaskPackages.SynchronizationRootPackages;
using System;
using NLog;

namespace RsyncCommunication.Actions.Synchronization
{
    internal class UpdateSynchronizationRootScheduleAction : SendSinglePackageRSyncAction
    {
        /// <summary>
        /// A schedule given by name selects the first package form.
        /// </summary>
        public UpdateSynchronizationRootScheduleAction(ILoggedUserContext context, long fileTaskId, string scheduleName, ILogger logger) : 
            base(context, new UpdateSynchronizationRootSchedulePackage(fileTaskId, scheduleName), logger)
        { }

        /// <summary>
        /// A schedule given by Guid selects the V2 package form.
        /// </summary>
        public UpdateSynchronizationRootScheduleAction(ILoggedUserContext context, long fileTaskId, Guid scheduleGuid, ILogger logger) : 
            base(context, new UpdateSynchronizationRootSchedulePackageV2(fileTaskId, scheduleGuid), logger)
        { }
    }
}
