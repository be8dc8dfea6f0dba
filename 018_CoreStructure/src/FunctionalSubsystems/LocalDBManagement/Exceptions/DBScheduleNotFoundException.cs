/*
 * Exception for a schedule or trigger id that is not found. The id survives serialization under
 * the key "ScheduleOrTriggerId".
 */
using System;
using System.Runtime.Serialization;

namespace CoreStructure.FunctionalSubsystems.LocalDBManagement.Exceptions
{
    [Serializable]
    public class DBScheduleNotFoundException : Exception
    {
        private long _triggerOrScheduleId;

        public DBScheduleNotFoundException(long triggerOrScheduleId)
        {
            _triggerOrScheduleId = triggerOrScheduleId;
        }

        protected DBScheduleNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The key must match the one written in GetObjectData, or deserialization throws.
            _triggerOrScheduleId = info.GetInt64("ScheduleOrTriggerId");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Adds the id before the base data, under the same key the serialization constructor
            // reads.
            info.AddValue("ScheduleOrTriggerId", _triggerOrScheduleId);
            base.GetObjectData(info, context);
        }
    }
}
