/*
 * Holds overall state: status plus optional last and next backup times.
 */
using ApiControllers;
using System;

namespace CoreStructure.MultiBackupTask.State.Model
{
    public class MajorState
    {
        public DateTime? LastBackupTime { get; set; }
        public DateTime? NextBackupTime { get; set; }
        public Status Status { get; set; }
    }
}
