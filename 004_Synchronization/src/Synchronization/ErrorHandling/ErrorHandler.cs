using System;
using System.Collections.Generic;
using CoreStructure.HighLevel.Exceptions;
using Helpers;
using JalraNia.HighLevelLogic.ErrorHandling;
using NLog;

namespace Synchronization.ErrorHandling
{
    /// <summary>
    /// Routes errors to delegates keyed by the exact static type argument T, so a handler
    /// registered for a base error type does not receive a derived type passed as T.
    /// </summary>
    class ErrorHandler : IErrorHandler
    {
        private readonly ILoggedUserContext _loggedUserContext;
        private readonly NLog.ILogger _logger;

        //handlers of different types of errors are stored here
        private readonly Dictionary<Type, object> _handlers = new Dictionary<Type, object>(); 

        public ErrorHandler(ILoggedUserContext loggedUserContext, ILogger logger)
        {
            _loggedUserContext = loggedUserContext;
            _logger = logger;
        }

        private ErrorLevelFilter _errorFilter = ErrorLevelFilter.Information;
        public ErrorLevelFilter ErrorFilter
        {
            get { return _errorFilter; }
            set { _errorFilter = value; }
        }

        public ErrorProcedure<BackgroundError> DefaultProcedure { get; set; }

        /// <summary>
        /// Get error handler for given type(should be only failure or crash)
        /// </summary>
        /// <typeparam name="T">Type of desired error handler</typeparam>
        /// <returns>handler object</returns>
        public ErrorProcedure<T> GetErrorHandler<T>() where T : BackgroundError
        {
            // Throws instead of returning null when no handler exists for T.
            if (_handlers.ContainsKey(typeof(T)))
                return (ErrorProcedure<T>)_handlers[typeof(T)];
            throw new UnknownErrorTypeException();

        }

        public void AddErrorHandler<T>(ErrorProcedure<T> newHandler) where T : BackgroundError
        {
            ThrowIfNull(newHandler);
            // Chains the new handler in front of any existing one for the same type, so both run
            // and the newer one runs first.
            if (_handlers.ContainsKey(typeof(T)))
            {
                ErrorProcedure<T> combined = (ErrorProcedure<T>)_handlers[typeof(T)];
                newHandler += combined;
            }
            _handlers[typeof(T)] = newHandler;

        }

        /// <summary>
        /// Removing the last delegate drops the entry for T, so a later HandleError for T falls back
        /// to the default procedure.
        /// </summary>
        public void RemoveErrorHandler<T>(ErrorProcedure<T> handler) where T : BackgroundError
        {
            ThrowIfNull(handler);
            if (_handlers.ContainsKey(typeof(T)))
            {
                var combined = (ErrorProcedure<T>)_handlers[typeof(T)];
                combined -= handler;
                if (combined == null)
                    _handlers.Remove(typeof(T));
                else
                    _handlers[typeof(T)] = combined;
            }
            else
                throw new UnknownErrorTypeException();
        }

        /// <summary>
        /// Replaces any existing chain for T instead of combining with it.
        /// </summary>
        public void SetErrorHandler<T>(ErrorProcedure<T> handler) where T : BackgroundError
        {
            ThrowIfNull(handler);
            _handlers[typeof(T)] = handler;
        }

        /// <summary>
        /// A generic report error (based on error's type).
        /// </summary>
        /// <typeparam name="T">Type of error. Most derive typeparameter.</typeparam>
        /// <param name="error">error object</param>
        public void HandleError<T>(T error) where T:BackgroundError
        {
            
            if (_handlers.ContainsKey(typeof(T)))
            {
                // Errors at or above the filter run the handler; with the default Information
                // filter, every level from Information upward runs it.
                if (error.ErrorLevel >= ErrorFilter)
                {
                    //If errorLevel lays above filter level, then it invokes user defined code for this type
                    //of error
                    ((ErrorProcedure<T>) _handlers[typeof(T)])(error);
                }
                else
                {
                    //If lays below, then at least logs it
                    _logger.Info(error.Message);
                }
            }
            else
            {
                // Unregistered types fall back to DefaultProcedure regardless of the filter level;
                // with no default, the error is turned into an exception.
                if (DefaultProcedure != null)
                {
                    DefaultProcedure(error);
                }
                else
                {
                    throw new ErrorProcedureNotFoundException(error, typeof(T).ToString());
                }
            }
        }

        private void ThrowIfNull<T>(ErrorProcedure<T> handler) where T : BackgroundError
        {
            if (handler == null)
            {
                throw new ArgumentException("Error handler can't be null");
            }
        }
    }
}
