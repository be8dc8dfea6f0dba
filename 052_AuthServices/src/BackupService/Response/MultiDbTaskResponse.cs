/*
 * Result of creating a multi-database task: its API Guid, and a map from each created task's
 * server backup id to its database name. It has no Guid and an empty map when nothing was created.
 */
using SynchDb.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AuthServices.BackupService.Response
{
    public class MultiDbTaskResponse
    {
        public Guid? MultiDbTaskId { get; set; }
        public Dictionary<long,string> Databases { get; set; } = new Dictionary<long, string>();

        public MultiDbTaskResponse(MultiDbTask multiDbTask)
        {
            MultiDbTaskId = multiDbTask.ApiID;
            Databases = new Dictionary<long, string>(multiDbTask.BackupTasks.ToDictionary(x => x.BackupInfoIdOnServer, x=> x.DatabaseName));
        }

        public MultiDbTaskResponse()
        {

        }
    }
}
