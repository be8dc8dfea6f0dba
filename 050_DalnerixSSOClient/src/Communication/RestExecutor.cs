/*
 * Runs RestSharp requests against one base URL and passes every response to a validator chosen by
 * the type parameter. Both Execute overloads follow the same order: log the request, force TLS
 * 1.2, execute, log the response, log any transport error, then validate. Validation throws on
 * failure, so a value is returned only for responses it accepts.
 */
using System;
using System.Net;
using Dalnerix.SSO.Client.Exceptions.CSM;
using Dalnerix.SSO.Client.Exceptions.SSO;
using Common.Logging;
using RestSharp;

namespace Dalnerix.SSO.Client.Communication
{
    internal class RestExecutor<TResponseValidator> : IRestExecutor where TResponseValidator : IResponseValidator
    {
        private static readonly ILog ClientLog = LogManager.GetLogger(typeof(RestExecutor<TResponseValidator>));

        private readonly RestClient _restClient;
        private readonly TResponseValidator _responseValidator;

        public RestExecutor(Uri clientBaseUrl)
        {
            // The validator is built by reflection with ClientLog as its only argument, so
            // TResponseValidator needs a public constructor that takes an ILog, as
            // SSOResponseValidator has; without one, this line throws at construction.
            _responseValidator = (TResponseValidator) Activator.CreateInstance(typeof(TResponseValidator), ClientLog);
            _restClient = new RestClient { BaseUrl = clientBaseUrl };
        }
        
        public T Execute<T>(IRestRequest request) where T : new()
        {
            LogRequest(request);
            // This changes the process-wide ServicePointManager setting, in the same way as the
            // untyped Execute does.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            IRestResponse<T> response = _restClient.Execute<T>(request);
            LogResponse(response);
            // A transport error is only logged here; the validator decides whether it becomes an
            // exception.
            if (response.ErrorException != null)
            {
                ClientLog.Error(response.ErrorException);
            }
            _responseValidator.Validate(response);
            return response.Data;
        }

        public IRestResponse Execute(IRestRequest request)
        {
            LogRequest(request);
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            IRestResponse response = _restClient.Execute(request);
            LogResponse(response);
            if (response.ErrorException != null)
            {
                ClientLog.Error(response.ErrorException);
            }
            _responseValidator.Validate(response);
            return response;
        }

        private void LogRequest(IRestRequest request)
        {
            ClientLog.DebugFormat("REQ [Method = {0}, Resource = {1}]", request.Method, request.Resource);
            // The null-conditional operator logs an empty value when the request has no JSON
            // serializer.
            ClientLog.DebugFormat("REQ [ContentType = {0}]", request.JsonSerializer?.ContentType);
            foreach (var param in request.Parameters)
            {
                // Only names and types are logged, never parameter values such as request bodies.
                ClientLog.DebugFormat("REQ [Parameter Name = {0}, Type = {1}]", param.Name, param.Type);
            }
        }

        private void LogResponse(IRestResponse response)
        {
            ClientLog.DebugFormat("RESP [ResponseCode = {0}]", response.StatusCode);
            ClientLog.DebugFormat("RESP [ResponseUrl = {0}]", response.ResponseUri);
        }
    }
}
