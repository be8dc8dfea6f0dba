/*
 * Turns a failed SSO RestSharp response into a typed exception, after the base class has let
 * accepted responses through and handled 413s. A transport error is reported first, with its cause
 * attached. Otherwise the body is read as an ErrorResponse and its code picks the exception, while
 * unknown codes and bodies without an error object end in SSOUnexpectedErrorException. Every path
 * through ValidateContent throws.
 */
using Dalnerix.SSO.Client.Communication.Responses;
using Dalnerix.SSO.Client.Exceptions.SSO;
using Newtonsoft.Json;
using RestSharp;
using System;
using Common.Logging;

namespace Dalnerix.SSO.Client.Communication
{
    internal class SSOResponseValidator : ResponseValidatorBase
    {
        private readonly ILog _log;

        /// <summary>
        /// Takes an ILog because RestExecutor builds validators by reflection, passing its logger
        /// as the single argument.
        /// </summary>
        public SSOResponseValidator(ILog log)
        {
            _log = log;
        }
        
        protected override void ValidateContent(IRestResponse response)
        {
            // Checked before parsing, so the body is never inspected when the transport failed.
            if (response.ErrorException != null)
            {
                throw new SSOUnexpectedErrorException("An error ocurred while executing request.", response.ErrorException);
            }

            ErrorResponse errorResponse;

            try
            {
                // An empty Content deserializes to null, which is reported below as an SSO
                // exception.
                errorResponse = JsonConvert.DeserializeObject<ErrorResponse>(response.Content);
            }
            catch (Exception exc)
            {
                throw new SSOUnexpectedErrorException("Unable to parse response. Response code was: " + response.StatusCode, exc);
            }

            // When a failed response has no "error" object, this method throws an unexpected
            // error exception.
            if (errorResponse != null && errorResponse.Error != null)
            {
                var error = errorResponse.Error;
                {
                    _log.ErrorFormat("HTTP Error while executing query. [Error.Message = {0}, Error.Code = {1}]", response.ErrorException, error.Message, error.Code);
                    // The codes map as in HTTPConnector.RequestSSO, where an invalid rid and an
                    // invalid login or password share InvalidCredentialsException.
                    switch (errorResponse.Error.Code)
                    {
                        case (int)StatusCode.StatusNoAuthorization:
                            throw new UnauthorizedOperationException();

                        case (int)StatusCode.StatusUnauthorized:
                            HandleUnauthorizedException(errorResponse.Error);
                            return;
                        case (int)StatusCode.StatusInvalidOrNoLongerValidRid:
                            throw new InvalidCredentialsException();

                        case (int)StatusCode.StatusInvalidLoginOrPassword:
                            throw new InvalidCredentialsException();

                        case (int)StatusCode.StatusAccountTemporarilyBlocked:
                            throw new AccountTemporaryBlockedException();
                    }

                    // Unknown codes keep the server message and pass the whole Error object to the
                    // exception.
                    throw new SSOUnexpectedErrorException(error.Message, error);
                }
            }

            throw new SSOUnexpectedErrorException("Unable to parse response. Response code was: " + response.StatusCode);
        }

        private static void HandleUnauthorizedException(Error error)
        {
            // Params may be null here, so it is checked before the tokenType lookup; a value of
            // exactly "Rid" means the rid has expired.
            if ((error.Params != null) && error.Params.ContainsKey("tokenType") && error.Params["tokenType"] == "Rid")
            {
                throw new RidExpiredException();
            }

            throw new UnauthorizedOperationException();
        }
    }
}
