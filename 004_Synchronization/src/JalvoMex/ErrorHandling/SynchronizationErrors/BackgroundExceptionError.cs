/*
 * Extends background errors with the exception that caused them; the short constructor reuses that
 * exception's message, so it needs a non-null exception, while the long one lets subclasses supply
 * their own text.
 */
using System;
using JalraNia.HighLevelLogic.ErrorHandling;

namespace JalvoMex.ErrorHandling.SynchronizationErrors
{
    abstract class BackgroundExceptionError : BackgroundError
    {
        private readonly Exception _ex;
        public Exception Exception { get { return _ex; } }

        protected BackgroundExceptionError(ErrorLevelFilter filter, Exception ex)
            : this(filter, ex, ex.Message)
        {
        }

        protected BackgroundExceptionError(ErrorLevelFilter filter, Exception ex, String message)
            :base(filter, message)
        {
            _ex = ex;
        }



    }
}
