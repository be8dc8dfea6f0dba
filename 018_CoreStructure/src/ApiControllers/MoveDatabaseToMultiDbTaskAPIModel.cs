/*
 * Names a multi-database task and the local backup task ids to move into it.
 */
using System;
using System.Collections.Generic;

namespace ApiControllers
{
    public class MoveDatabaseToMultiDbTaskAPIModel
    {
        public Guid MultiDbTaskId { get; set; }

        public List<long> LocalBackupTaskIds { get; set; }
    }
}
