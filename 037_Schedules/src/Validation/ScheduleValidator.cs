/*
 * Validates file and database schedules. A null or empty name returns false, while a name over 256
 * characters throws instead of returning false. After that, every trigger must pass its own
 * Validate call, which dispatches back into the injected ITriggerValidator. A Postgres schedule
 * also fails if it has any alternating or differential backup triggers.
 */
using System;
using System.Linq;
using Schedules.AppTriggers;
using Schedules.Enums;
using Schedules.Schedules;

namespace Schedules.Validation
{
    public class ScheduleValidator : IScheduleValidator
    {

        private readonly ITriggerValidator _triggerValidator;
        private const int MaxLengthOfScheduleName = 256;
        
        
        public ScheduleValidator(ITriggerValidator triggerValidator)
        {
            _triggerValidator = triggerValidator;
        }
        
        public bool Validate(FileSchedule fileSchedule)
        {
            if (string.IsNullOrEmpty(fileSchedule.Name))
            {
                return false;
            }

            if (fileSchedule.Name.Length > MaxLengthOfScheduleName)
            {
                throw new ArgumentOutOfRangeException(nameof(fileSchedule.Name));
            }

            // All returns true for an empty list, so a schedule with a valid name and no triggers
            // passes.
            return fileSchedule.Triggers.All(trigger => trigger.Validate(_triggerValidator));
        }

        public bool Validate(DatabaseSchedule databaseSchedule)
        {
            if (string.IsNullOrEmpty(databaseSchedule.Name))
            {
                return false;
            }

            if (databaseSchedule.Name.Length > MaxLengthOfScheduleName)
            {
                throw new ArgumentOutOfRangeException(nameof(databaseSchedule.Name));
            }
            
            // The Postgres rule runs before the trigger checks. For example, a Postgres schedule
            // with one differential trigger returns false and no trigger is validated.
            if (databaseSchedule.Type == ScheduleType.PostgresSchedule && !ValidatePostgres(databaseSchedule))
            {
                return false;
            }
            
            return databaseSchedule.MergeTriggers().All(trigger => trigger.Validate(_triggerValidator));
        }

        private bool ValidatePostgres(DatabaseSchedule databaseSchedule)
        {
            return !databaseSchedule.AlternatingBackupTriggers.Any() && !databaseSchedule.DifferentialBackupTriggers.Any();
        }
    }
}
