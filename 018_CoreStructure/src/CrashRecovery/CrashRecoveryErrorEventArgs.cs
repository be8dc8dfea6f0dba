/*
 * Event data for a failed recovery step: the recovery info, an optional handle and the exception.
 * All three are set once in the constructor, since the setters are private.
 */
using System;


namespace CoreStructure.CrashRecovery
{
    public class CrashRecoveryErrorEventArgs : EventArgs
    {
        public ICrashRecoveryInfo CrashRecoveryInfo { get; private set; }
        public ICrashRecoveryInfoHandle CrashRecoveryInfoHandle { get; private set; }
        public Exception UnderlyingException { get; private set; }

        /// <summary>
        /// Used when no handle exists yet, for example while info is being loaded; the handle is
        /// then null.
        /// </summary>
        public CrashRecoveryErrorEventArgs(ICrashRecoveryInfo crashRecoveryInfo, Exception underlyingException) :
            this(crashRecoveryInfo, null, underlyingException)
        {
        }

        public CrashRecoveryErrorEventArgs(ICrashRecoveryInfo crashRecoveryInfo,
              ICrashRecoveryInfoHandle crashRecoveryInfoHandle, Exception underlyingException) : base()
        {
            this.CrashRecoveryInfo = crashRecoveryInfo;
            this.CrashRecoveryInfoHandle = crashRecoveryInfoHandle;
            this.UnderlyingException = underlyingException;
        }
    }
}
