using Dalnerix.SSO.Client.Exceptions;
using System;

namespace Dalnerix.SSO.Client.Utils
{
    internal partial class ExceptionRecorder<GeneralClientExType, UnexpectedClientExType>
    {
        /// <summary>
        /// Runs f; a failure is recorded (code and message, read through GetLastErrorCode and
        /// GetLastErrorMessage) and logged, then the client's own exceptions pass on as they are and
        /// any other becomes UnexpectedClientExType.
        /// </summary>
        public T ByPassExceptions<T>(Func<T> f)
        {
            try
            {
                return f();
            }
            catch (GeneralClientExType ex)
            {
                Record(ex);
                throw;
            }
            catch (Exception ex)
            {
                _clientLog.Error(ex);
                var unexpected = new UnexpectedClientExType();
                Record(unexpected);
                throw unexpected;
            }
        }

        private void Record(ClientException ex)
        {
            _clientLog.Warn(ex.Message, ex);
            ErrorCode = ex.ErrorCode;
            ErrorMessage = ex.Message;
        }
    }
}
