/*
 * Turns error payloads of Communication and Social Media responses into typed exceptions. Non-JSON
 * responses pass untouched, and JSON bodies are read as an error envelope. When that envelope
 * holds an error, it is logged and then mapped by its code to a client exception.
 */
using Dalnerix.SSO.Client.Communication.Responses;
using Dalnerix.SSO.Client.Exceptions;
using Dalnerix.SSO.Client.Exceptions.CSM;
using Common.Logging;
using Newtonsoft.Json;
using RestSharp;

namespace Dalnerix.SSO.Client.Communication
{
    internal class CSMResponseValidator : ResponseValidatorBase
    {
        /// <summary>
        /// Logger supplied by the creator, used to record each server error just before it is
        /// thrown.
        /// </summary>
        private readonly ILog _log;

        public CSMResponseValidator(ILog log)
        {
            this._log = log;
        }

        /// <summary>
        /// Validates content of response whether standard Error Response is
        /// contained in it.
        /// </summary>
        /// <param name="response"></param>
        protected override void ValidateContent(IRestResponse response)
        {
            // StartsWith also accepts content types with parameters such as "application/json;
            // charset=utf-8"; binary bodies such as avatar images return here without being
            // parsed.
            if (!response.ContentType.StartsWith("application/json"))
            {
                return;
            }

            ErrorResponse resp = JsonConvert.DeserializeObject<ErrorResponse>(response.Content);

            // A JSON body without an error object counts as success, and the method returns
            // normally.
            if (resp.Error != null)
            {
                var error = resp.Error;
                _log.ErrorFormat("HTTP Error while executing query. [Error.Message = {0}, Error.Code = {1}]", response.ErrorException, error.Message, error.Code);

                switch (error.Code)
                {
                    case CSMResponseCodes.UserNotFound:
                        throw new UserNotFoundException(resp.Error.Message, resp.Error);
                    // Unlike the other cases, this exception carries only the message, so its
                    // Error property stays null.
                    case CSMResponseCodes.SessionExpired:
                        throw new SessionExpiredException(resp.Error.Message);
                    case CSMResponseCodes.InvalidFormat:
                        throw new InvalidAvatarException(resp.Error.Message, resp.Error);
                    case CSMResponseCodes.UnexpectedError:
                        throw new CSMUnexpectedErrorException(resp.Error.Message, resp.Error);
                    // Codes not listed above are reported the same way as an explicit unexpected
                    // error.
                    default:
                        throw new CSMUnexpectedErrorException(resp.Error.Message, resp.Error);
                }
            }
        }
    }
}
