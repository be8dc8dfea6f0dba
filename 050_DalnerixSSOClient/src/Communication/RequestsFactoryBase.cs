/*
 * Base for request factories: CreateRequest wraps a relative path, with GET as the default method,
 * and RestClient later resolves that path against its BaseUrl.
 */
using System;
using Dalnerix.SSO.Client.Communication.Requests.SSO;
using Newtonsoft.Json;
using RestSharp;

namespace Dalnerix.SSO.Client.Communication
{
    internal abstract class RequestsFactoryBase
    {
        protected IRestRequest CreateRequest(string path, RestSharp.Method method = RestSharp.Method.GET)
        {
            return new RestRequest(new Uri(path, UriKind.Relative), method);
        }
    }
}
