/*
 * Carries the backend URI for adding activities.
 */
using System;

namespace ActivitiesImpl
{
    public class ActivityBackendInformation<T> : Activities.IActivityBackendInformation<T> where T : Activities.IActivity
    {
        /// <summary>
        /// Only the constructor assigns this, through the private setter.
        /// </summary>
        public Uri AddActivitiesMethod { get; private set; }

        public Uri CheckActivitiesExist { get; private set; }

        public ActivityBackendInformation(Uri addActivities)
        {
            AddActivitiesMethod = addActivities;
        }
    }
}
