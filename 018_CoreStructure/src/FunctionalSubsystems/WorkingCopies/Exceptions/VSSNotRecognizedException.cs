/*
 * Working-copy failure raised for a VSS error not otherwise classified; the error parameters
 * become part of the message.
 */
using System;
using System.Runtime.Serialization;

namespace CoreStructure.FunctionalSubsystems.WorkingCopies.Exceptions
{
    [Serializable]
    public class VSSNotRecognizedException : UnableToCreateWorkingCopyException
    {
        /// <summary>
        /// errorParams is inserted as given into the fixed message after "Error parameters:".
        /// </summary>
        public VSSNotRecognizedException(string fileName, string errorParams)
            : base(fileName, String.Format("VSS service error occurred while making a backup copy. Error parameters: {0}.", errorParams))
        {
            
        }

        protected VSSNotRecognizedException(SerializationInfo info, StreamingContext ctx)
            : base(info, ctx)
        { }
    }
}
