/*
 * Carries a remote task's id, type and outcome text, plus nullable UTC times of its last and next
 * backup.
 */
using System;
namespace Communication.PublicApi
{
    public class RemoteTaskStatus
    {
        public Guid Id { get; set; }
        public string Type { get; set; }
        public string Outcome { get; set; }
        public DateTime? LastBackupTimeUtc { get; set; }
        public DateTime? NextBackupTimeUtc { get; set; }
    }
}
