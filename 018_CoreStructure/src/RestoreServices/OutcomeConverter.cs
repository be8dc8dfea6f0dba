/*
 * Reduces many per-item restore outcomes to one overall outcome by a fixed severity order.
 */
using CoreStructure.RestoreServices.RestoreState.Enums;
using System.Collections.Generic;

namespace CoreStructure.RestoreServices 
{
    public static class OutcomeConverter
    {
        /// <summary>
        /// Checks Error, then Cancel, then Warning, and returns the first present; nulls are
        /// ignored, so an empty list or one holding only Success and null yields Success. Example:
        /// [Warning, null, Cancel] gives Cancel.
        /// </summary>
        public static RestoreOutcome GetOverallRestoreOutcome(List<RestoreOutcome?> outcomes)
        {
            if (outcomes.Contains(RestoreOutcome.Error))
            {
                return RestoreOutcome.Error;
            }
            else if(outcomes.Contains(RestoreOutcome.Cancel))
            {
                return RestoreOutcome.Cancel;
            }
            else if(outcomes.Contains(RestoreOutcome.Warning))
            {
                return RestoreOutcome.Warning;
            }
            return RestoreOutcome.Success;
        }
    }
}
