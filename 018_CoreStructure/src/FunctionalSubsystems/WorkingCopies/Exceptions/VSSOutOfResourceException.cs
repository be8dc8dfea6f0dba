/*
 * Working-copy failure raised when the system limit on shadow copies has been exceeded; it keeps
 * the original error as inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace CoreStructure.FunctionalSubsystems.WorkingCopies.Exceptions
{
    [Serializable]
    public class VSSOutOfResourceException : UnableToCreateWorkingCopyException
    {
        /// <summary>
        /// Passes the file name, a fixed message and the inner exception to the base constructor.
        /// </summary>
        public VSSOutOfResourceException(string fileName, Exception innerException)
            : base(fileName, "Failed to create a disk shadow copy because the limit on the number of shadow copies "
                                 + "available for the system has been exceeded.", innerException)
        {

        }

        protected VSSOutOfResourceException(SerializationInfo info, StreamingContext ctx)
            : base(info, ctx)
        { }
    }
}
