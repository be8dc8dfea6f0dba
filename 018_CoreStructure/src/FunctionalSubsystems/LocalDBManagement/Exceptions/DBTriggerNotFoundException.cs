/*
 * Exception for a trigger id that is not found, with constructors that take the id, take nothing,
 * or take serialization data.
 */
using System;
using System.Runtime.Serialization;

namespace CoreStructure.FunctionalSubsystems.LocalDBManagement.Exceptions
{
    [Serializable]
    public class DBTriggerNotFoundException : Exception
    {
        private long triggerId;

        /// <summary>
        /// Restores only the base Exception state; triggerId keeps its default of 0.
        /// </summary>
        protected DBTriggerNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        public DBTriggerNotFoundException()
            : base()
        { }

        public DBTriggerNotFoundException(long triggerId)
        {
            this.triggerId = triggerId;
        }
    }
}
