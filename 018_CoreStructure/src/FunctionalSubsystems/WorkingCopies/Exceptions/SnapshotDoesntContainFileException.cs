/*
 * Working-copy failure raised when a shadow copy lacks the requested file; the message says the
 * file will be ignored.
 */
using System;
using System.Runtime.Serialization;

namespace CoreStructure.FunctionalSubsystems.WorkingCopies.Exceptions
{
    [Serializable]
    public class SnapshotDoesntContainFileException : UnableToCreateWorkingCopyException
    {
        /// <summary>
        /// Passes the file name and a fixed English message to the base constructor.
        /// </summary>
        public SnapshotDoesntContainFileException(string fileName)
            : base(fileName, "A shadow copy on the volume with a file does not contain the file. The file will be ignored.")
        {

        }

        protected SnapshotDoesntContainFileException(SerializationInfo info, StreamingContext ctx)
            : base(info, ctx)
        { }
    }
}
