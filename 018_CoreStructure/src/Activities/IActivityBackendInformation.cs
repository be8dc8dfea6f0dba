/*
 * Supplies, per activity type, the backend URIs for adding activities and for checking that they
 * exist.
 */
using System;

namespace Activities
{
    public interface IActivityBackendInformation<T> where T : IActivity
    {
        Uri AddActivitiesMethod { get; }

        Uri CheckActivitiesExist { get; }
    }
}
