/*
 * Serializable exception for a schedule id that was not found; it keeps that id across
 * serialization.
 */
using System;
using System.Runtime.Serialization;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.Exceptions;

namespace CoreStructure.TaskScheduler.Exceptions
{
    [Serializable]
    public class ScheduleNotFoundException: Exception
    {
        private const string ScheduleIdFieldName = "ScheduleId";
        private long _scheduleId;

        /// <summary>
        /// Reads the id that GetObjectData wrote under the same field name. Renaming the constant
        /// on one side only would break deserialization.
        /// </summary>
        protected ScheduleNotFoundException(SerializationInfo info, StreamingContext context)
        : base(info, context)
        {
            _scheduleId = info.GetInt64(ScheduleIdFieldName);
        }

        public ScheduleNotFoundException(long scheduleId)
        {
            _scheduleId = scheduleId;
        }

        /// <summary>
        /// Wraps the not-found exception from the database layer as the inner exception.
        /// </summary>
        public ScheduleNotFoundException(DBScheduleNotFoundException dbScheduleNotFoundException, long scheduleId) : base("",dbScheduleNotFoundException)
        {
            _scheduleId = scheduleId;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The id is added before the base writes its own fields; both steps must run for a
            // round trip.
            info.AddValue(ScheduleIdFieldName, _scheduleId);

            base.GetObjectData(info, context);
        }
    }
}
