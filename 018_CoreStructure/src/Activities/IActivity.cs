/*
 * Gives every activity a GUID identity, which the activity contracts use as its key.
 */
using System;

namespace Activities
{
    public interface IActivity
    {
        Guid ActivityId { get; }
    }
}
