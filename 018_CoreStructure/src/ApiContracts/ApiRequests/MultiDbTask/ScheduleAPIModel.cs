/*
 * Carries the chosen schedule id and raises NOT_PROVIDED when it is null. The class has no
 * parameterless constructor.
 */
using CoreStructure.ApiContracts.ApiResponses;
using ApiControllers.Requests;
using CoreStructure.MultiDatabaseBackup.ExceptionsAndErrorHandling;
using System;

namespace CoreStructure.ApiContracts.ApiRequests.MultiDbTask
{
    public class ScheduleAPIModel : IIBardValidate
    {
        public Guid? ScheduleId { get; set; }

        public ScheduleAPIModel(Guid? scheduleId)
        {
            ScheduleId = scheduleId;
        }

        /// <summary>
        /// Uses "ScheduleSettings" as the component name, the same name the multi-db task model
        /// passes.
        /// </summary>
        public void Validate()
        {
            Validate("ScheduleSettings");
        }

        public void Validate(string componentName)
        {
            if (!ScheduleId.HasValue)
                throw new ValidationException(componentName, nameof(ScheduleId), JsonErrorCodes.NOT_PROVIDED);
        }
    }
}
