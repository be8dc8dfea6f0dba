using Dalnerix.SSO.Client.Exceptions;
using Common.Logging;
using System;

namespace Dalnerix.SSO.Client.Utils
{
    /// <summary>
    /// Provides common exception handling logic. Allows to cleanup exception handling code in main client class across all methods.
    /// </summary>
    internal partial class ExceptionRecorder<GeneralClientExType, UnexpectedClientExType>
        where UnexpectedClientExType : ClientException, new()
        where GeneralClientExType : ClientException
    {
        private readonly ILog _clientLog;

        public int ErrorCode { get; private set; }

        public string ErrorMessage { get; private set; } = null;

        public ExceptionRecorder(ILog clientLog)
        {
            this._clientLog = clientLog;
        }

        /// <summary>
        /// Adapts a void action to the Func overload, so both share one handling path. The null
        /// returned is discarded.
        /// </summary>
        public void ByPassExceptions(Action a)
        {
            this.ByPassExceptions(new Func<Object>(() => { a(); return null; }));
        }
    }
}
