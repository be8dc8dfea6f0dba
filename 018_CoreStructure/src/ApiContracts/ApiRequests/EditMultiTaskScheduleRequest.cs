/*
 * Carries the schedule id for editing a multi-task schedule and rejects a request that has no id.
 */
using System;
using ApiControllers.Requests;
using CoreStructure.ApiContracts.ApiResponses;
using CoreStructure.MultiDatabaseBackup.ExceptionsAndErrorHandling;

namespace CoreStructure.ApiContracts.ApiRequests
{
    public class EditMultiTaskScheduleRequest : IIBardValidate
    {
        public Guid? ScheduleId { get; set; }

        /// <summary>
        /// Puts a fixed component name on the validation error.
        /// </summary>
        public void Validate()
        {
            Validate("EditMultiTaskSchedule");
        }

        public void Validate(string componentName)
        {
            // Only a missing value fails, so Guid.Empty passes.
            if (!ScheduleId.HasValue)
            {
                throw new ValidationException(componentName, nameof(ScheduleId), JsonErrorCodes.NOT_PROVIDED);
            }
        }
    }
}
