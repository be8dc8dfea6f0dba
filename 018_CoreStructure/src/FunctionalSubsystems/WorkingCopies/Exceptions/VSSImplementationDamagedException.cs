/*
 * VSS loading failure for an assembly that could not be found; the assembly name is formatted into
 * a fixed message.
 */
using System;
using System.Runtime.Serialization;

namespace CoreStructure.FunctionalSubsystems.WorkingCopies.Exceptions
{
    [Serializable]
    public class VSSImplementationDamagedException : VSSSupportLoadingException
    {
        private const string VSSImplementationDamagedMessage =
            "Implementacja biblioteki AplhaVSS jest uszkodzona. Nie udało się odnaleźć pliku: {0}. " +
            "Program będzie kontynuował pracę bez wsparcia usługi VSS.";

        /// <summary>
        /// desiredAssembly fills the {0} placeholder, and innerException keeps the original load
        /// error.
        /// </summary>
        public VSSImplementationDamagedException(string desiredAssembly, Exception innerException)
            : base(string.Format(VSSImplementationDamagedMessage, desiredAssembly), innerException)
        {

        }
        protected VSSImplementationDamagedException(SerializationInfo info, StreamingContext ctx)
            : base(info, ctx)
        { }
    }
}
