/*
 * Defines the base for errors raised during background work, each with a severity level and a
 * message fixed at construction, plus an exception that carries such an error when no handling
 * procedure is found for it.
 */
using System;

namespace JalraNia.HighLevelLogic.ErrorHandling
{
    abstract class BackgroundError
    {
        public ErrorLevelFilter ErrorLevel { get; private set; }
        /// <summary>
        /// Virtual so subclasses can compute the text; the private setter means only this
        /// constructor stores it.
        /// </summary>
        public virtual string Message { get; private set; }

        protected BackgroundError(ErrorLevelFilter level, String message)
        {
            ErrorLevel = level;
            Message = message;
        }
    }

    class ErrorProcedureNotFoundException : Exception
    {
        private readonly BackgroundError _unhandledError;
        public BackgroundError UnhandledError { get { return _unhandledError; } }

        public ErrorProcedureNotFoundException(BackgroundError error, String message)
            : base(message)
        {
            _unhandledError = error;
        }

        public ErrorProcedureNotFoundException(BackgroundError error, String message, Exception innerException)
            : base(message, innerException)
        {
            _unhandledError = error;
        }
    }

}
