/*
 * Builds the RestSharp requests for the pre-login-alt, login-alt and addressing-service calls, as
 * paths relative to the executor's base URL. The two POST requests serialize their models with
 * Json.NET and attach the text as the request body, with the parameter name serving as its content
 * type.
 */
using Dalnerix.SSO.Client.Communication.Requests.SSO;
using Newtonsoft.Json;
using RestSharp;

namespace Dalnerix.SSO.Client.Communication
{
    internal class SSORequestsFactory : RequestsFactoryBase
    {
        public IRestRequest CreateGetPreLoginAltRequest(string rid, string alt, string uuid)
        {
            var json = JsonConvert.SerializeObject(new PreLoginAltAuthenticationDataRequest()
            {
                PreLoginAltAuthenticateData = new PreLoginAltAuthenticateData()
                {
                    Rid = rid,
                    Alt = alt,
                    Uuid = uuid
                },
            });

            return CreateRequest("pre-login-alt", RestSharp.Method.POST)
                .AddParameter("application/json", json, ParameterType.RequestBody);
        }

        /// <summary>
        /// The arguments map as follows: oldToken to oldAlt, newToken to alt, machineSid to the
        /// device uuid, and platformType to the device type.
        /// </summary>
        public IRestRequest CreateGetLoginAltRequest(string oldToken, string newToken, string rid, string machineSid, string platformType)
        {
            var json = JsonConvert.SerializeObject(new LoginAltAuthenticationDataRequest()
            {
                LoginAltAuthenticateData = new LoginAltAuthenticateData()
                {
                    Rid = rid,
                    OldAlt = oldToken,
                    Alt = newToken
                },
                LoginAltDeviceData = new LoginAltDeviceData()
                {
                    Type = platformType,
                    Uuid = machineSid
                }
            });

            return CreateRequest("login-alt", RestSharp.Method.POST)
                .AddParameter("application/json", json, ParameterType.RequestBody);
        }
        
        public IRestRequest CreateGetAddressingServiceRequest(string serviceName)
        {
            // The constant and the name join with a slash, so a serviceName of "sso" gives the
            // path ga/sso.
            return CreateRequest($"{"ga"}/{serviceName}", RestSharp.Method.GET);
        }
    }
}
