/*
 * Base exception for failures to load VSS support, with or without an inner exception;
 * VSSImplementationDamagedException extends it.
 */
using System;
using System.Runtime.Serialization;

namespace CoreStructure.FunctionalSubsystems.WorkingCopies.Exceptions
{
    [Serializable]
    public class VSSSupportLoadingException : Exception
    {
        /// <summary>
        /// innerException keeps the error that stopped loading.
        /// </summary>
        public VSSSupportLoadingException(string message, Exception innerException)
            : base(message, innerException)
        {
            
        }

        public VSSSupportLoadingException(string message)
            : base(message)
        {
        }

        protected VSSSupportLoadingException(SerializationInfo info, StreamingContext ctx)
            : base(info, ctx)
        { }
    }
}
