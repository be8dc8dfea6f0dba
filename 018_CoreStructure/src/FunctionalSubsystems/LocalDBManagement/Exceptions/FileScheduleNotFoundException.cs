/*
 * Exception for a file schedule or trigger id that is not found; the id survives serialization
 * under "ScheduleOrTriggerId".
 */
using System;
using System.Runtime.Serialization;

namespace CoreStructure.FunctionalSubsystems.LocalDBManagement.Exceptions
{
    [Serializable]
    public class FileScheduleNotFoundException : Exception
    {
        private long _triggerOrScheduleId;

        public FileScheduleNotFoundException(long triggerOrScheduleId)
        {
            _triggerOrScheduleId = triggerOrScheduleId;
        }

        protected FileScheduleNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Reads the key written by GetObjectData; a mismatch makes deserialization throw.
            _triggerOrScheduleId = info.GetInt64("ScheduleOrTriggerId");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("ScheduleOrTriggerId", _triggerOrScheduleId);
            base.GetObjectData(info, context);
        }
    }
}
