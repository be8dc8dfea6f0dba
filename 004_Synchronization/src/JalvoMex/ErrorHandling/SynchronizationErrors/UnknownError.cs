/*
 * Wraps any exception as a Crash-level background error that reuses the exception's own message.
 */
using System;
using JalraNia.HighLevelLogic.ErrorHandling;

namespace JalvoMex.ErrorHandling.SynchronizationErrors
{
    class UnknownError : BackgroundExceptionError
    {
        public UnknownError(Exception ex) : base(ErrorLevelFilter.Crash, ex)
        {
        }
    }
}
