/*
 * Wraps the failure raised when the SMO library is unavailable under a fixed message, keeping the
 * original error as the inner exception.
 */
using System;
using System.Runtime.Serialization;
using MSSqlServerBackup.Workflow.Services.Impl;


namespace MSSqlServerBackup.Exceptions
{
    #pragma warning disable RCS1194
    [Serializable]
    public class SMOLibraryNotInstalledException : Exception
    {
        private const string SQL_SMONotInstalledExceptionMessage = "SMO library not installed";

        public SMOLibraryNotInstalledException(Exception ex) :
            base(SQL_SMONotInstalledExceptionMessage, ex)
        {
                
        }

        /// <summary>
        /// The serialization constructor restores the message and inner exception from stored data
        /// instead of setting the fixed message.
        /// </summary>
        public SMOLibraryNotInstalledException(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
        }
    }
}
