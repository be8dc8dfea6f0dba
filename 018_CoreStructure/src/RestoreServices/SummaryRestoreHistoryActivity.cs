/*
 * Records the summary of a restore run: start and end times, the counts of restores that
 * succeeded, failed or were cancelled, and the overall status.
 */
using System;
using Activities;
using CoreStructure.RestoreServices.Enums;

namespace CoreStructure.RestoreServices
{
    public class SummaryRestoreHistoryActivity : IActivity
    {
        public Guid RestoryId { get; set; }

        public Guid ActivityId { get; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public int SuccessfulRestored { get; set; }

        public int EndWithError { get; set; }

        public int Cancelled { get; set; }

        public RestoreEndStatus SummaryStatus { get; set; }

        /// <summary>
        /// Counts and times are stored as given. Nothing checks that EndTime follows StartTime,
        /// that the counts are non-negative, or that they agree with summaryStatus.
        /// </summary>
        public SummaryRestoreHistoryActivity(Guid restoryId, DateTime startTime, DateTime endTime,
            int successfulRestored, int endWithError, int cancelled, RestoreEndStatus summaryStatus)
        {
            RestoryId = restoryId;
            StartTime = startTime;
            EndTime = endTime;
            SuccessfulRestored = successfulRestored;
            EndWithError = endWithError;
            Cancelled = cancelled;
            SummaryStatus = summaryStatus;
            // A new Guid gives each summary its own ActivityId, separate from the run id.
            ActivityId = Guid.NewGuid();
        }
    }
}
