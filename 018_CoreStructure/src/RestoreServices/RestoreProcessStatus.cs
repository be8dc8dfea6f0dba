/*
 * Groups the per-database statuses of one restore process under its Guid.
 */
using System;
using System.Collections.Generic;

namespace CoreStructure.RestoreServices
{
    public class RestoreProcessStatus
    {
        public Guid Id { get; set; }
        public List<RestoreDbStatus> RestoreDbs { get; set; }
    }
}
