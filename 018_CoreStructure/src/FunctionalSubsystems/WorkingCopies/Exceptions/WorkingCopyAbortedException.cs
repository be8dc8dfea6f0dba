/*
 * Working-copy failure raised when creating a volume shadow copy is interrupted; it passes the
 * file name and a fixed message.
 */
using System;
using System.Runtime.Serialization;

namespace CoreStructure.FunctionalSubsystems.WorkingCopies.Exceptions
{
    [Serializable]
    public class WorkingCopyAbortedException : UnableToCreateWorkingCopyException
    {
        public WorkingCopyAbortedException(string fileName)
            : base(fileName, "Creating a volume shadow copy has been interrupted.")
        {

        }

        protected WorkingCopyAbortedException(SerializationInfo info, StreamingContext ctx)
            : base(info, ctx)
        { }
    }
}
