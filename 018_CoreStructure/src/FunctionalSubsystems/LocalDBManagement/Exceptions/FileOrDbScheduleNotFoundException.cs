/*
 * Exception for a schedule or trigger id missing from both kinds of schedule; the id is serialized
 * under "ScheduleOrTriggerId".
 */
using System;
using System.Runtime.Serialization;

namespace CoreStructure.FunctionalSubsystems.LocalDBManagement.Exceptions
{
    [Serializable]
    public class FileOrDbScheduleNotFoundException : Exception
    {
        private long _triggerOrScheduleId;

        public FileOrDbScheduleNotFoundException(long triggerOrScheduleId)
        {
            _triggerOrScheduleId = triggerOrScheduleId;
        }

        protected FileOrDbScheduleNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Reads the same key that GetObjectData writes.
            _triggerOrScheduleId = info.GetInt64("ScheduleOrTriggerId");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("ScheduleOrTriggerId", _triggerOrScheduleId);
            base.GetObjectData(info, context);
        }
    }
}
