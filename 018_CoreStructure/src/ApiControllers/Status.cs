/*
 * Models the status reported for a task: a lifecycle state plus, once completed, an outcome.
 * Factory methods build each state, and only CompletedStatus sets an outcome. Helpers fold several
 * outcomes into one and translate transfer group outcomes. A separate StatusOutcome class pairs an
 * outcome with an issue reason.
 */
using CoreStructure.TransferTasksManagement;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ApiControllers
{

    public class Status {
        public Status(StatusType type, StatusOutcome? outcome) {
            Type = type;
            Outcome = outcome;
        }

        public enum StatusType
        {
            Pending = 0,
            Active = 1,
            Completed = 2,
            Suspended = 3,
            NotStarted = 4
        }

        public enum StatusOutcome
        {
            Success = 0,
            Warning = 1,
            Error = 2,
            Cancelled = 3,
        }

        public StatusType Type { get; set; }

        /// <summary>
        /// A null outcome is left out of the serialized JSON instead of being written as null.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public StatusOutcome? Outcome { get; set; }

        public static Status PendingStatus() => new Status(StatusType.Pending, null);

        public static Status ActiveStatus() => new Status(StatusType.Active, null);

        public static Status SuspendStatus() => new Status(StatusType.Suspended, null);

        public static Status CompletedStatus(StatusOutcome outcome) => new Status(StatusType.Completed, outcome);

        public static Status NotStartedStatus() => new Status(StatusType.NotStarted, null);

        /// <summary>
        /// Error outranks Warning, which outranks Success: [Success, Warning] gives Warning,
        /// [Warning, Error] gives Error, and an empty list gives Success. A list holding only
        /// Cancelled also gives Success.
        /// </summary>
        public static StatusOutcome CalculateSingleStatus(IList<StatusOutcome> outcomes)
        {
            if (outcomes.Any(x => x == StatusOutcome.Error))
            {
                return StatusOutcome.Error;
            }
            if (outcomes.Any(x => x == StatusOutcome.Warning))
            {
                return StatusOutcome.Warning;
            }
            return StatusOutcome.Success;
        }

        public static StatusOutcome FromTransferGroupOutcome(TransferGroupOutcome outcome)
        {
            switch (outcome)
            {
                case TransferGroupOutcome.Error:
                    return StatusOutcome.Error;
                case TransferGroupOutcome.Warning:
                    return StatusOutcome.Warning;
                case TransferGroupOutcome.Success:
                    return StatusOutcome.Success;
                // None is treated as a failure and maps to Error; values outside the enum throw
                // ArgumentOutOfRangeException.
                case TransferGroupOutcome.None:
                    return StatusOutcome.Error;
                default:
                    throw new ArgumentOutOfRangeException(nameof(outcome));
            }
        }
    }

    /// <summary>
    /// Not the same type as the nested Status.StatusOutcome enum; inside Status, that name resolves
    /// to the enum.
    /// </summary>
    public class StatusOutcome
    {
        public Status.StatusOutcome Status { get; }

        public CoreStructure.MultiTaskTransferInformation.Model.StateEvent.IssueReason Reason { get; }

        public StatusOutcome(Status.StatusOutcome status, CoreStructure.MultiTaskTransferInformation.Model.StateEvent.IssueReason reason) {
            Status = status;
            Reason = reason;
        }
    }

}
