/*
 * Empty exception type that adds no members to Exception, so it is distinguished only by its type.
 */
using System;

namespace CoreStructure.TaskScheduler.Exceptions
{
    public class ScheduleNameAlreadyExistsException:Exception
    {
    }
}
