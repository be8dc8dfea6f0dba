/*
 * Exception raised when a schedule cannot be found, identified either by a numeric ScheduleId or
 * by a Guid ScheduleApiId. Each constructor sets only one of the two and leaves the other at its
 * default.
 */
using System;
using System.Runtime.Serialization;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.Exceptions;

namespace CoreStructure.TaskScheduler.Exceptions
{
    [Serializable]
    public class DbOrFileScheduleNotFoundException:Exception
    {
        private const string ScheduleIdFieldName = "ScheduleId";

        public readonly long ScheduleId;
        public readonly Guid ScheduleApiId;

        /// <summary>
        /// Restores ScheduleId from the entry that GetObjectData writes under the same key name.
        /// </summary>
        protected DbOrFileScheduleNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            ScheduleId = info.GetInt64(ScheduleIdFieldName);
        }

        public DbOrFileScheduleNotFoundException(long scheduleId)
        {
            ScheduleId = scheduleId;
        }

        public DbOrFileScheduleNotFoundException(Guid scheduleId)
        {
            ScheduleApiId = scheduleId;
        }

        /// <summary>
        /// Keeps the lower-level database exception as InnerException while recording the schedule
        /// id.
        /// </summary>
        public DbOrFileScheduleNotFoundException(DBScheduleNotFoundException dbScheduleNotFoundException, long scheduleId) : base("", dbScheduleNotFoundException)
        {
            ScheduleId = scheduleId;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(ScheduleIdFieldName, ScheduleId);
            base.GetObjectData(info, context);
        }
    }
}
