/*
 * Status reply for one backup task; the three times are nullable, so any of them can be sent as
 * null when no value is set.
 */
using System;

namespace ApiErp.Response
{
    public class BackupStatusResponse
    {
        public long BackupId { get; set; }

        public string Status { get; set; }
        public string Outcome { get; set; }
        public string OutcomeErrorDescription { get; set; }
        public string DetailedStatus { get; set; }

        public DateTime? StartTime { get; set; }
        public DateTime? EndTime { get; set; }
        public DateTime? NextRunTime { get; set; }

        public string ScheduleTag { get; set; }
    }
}
