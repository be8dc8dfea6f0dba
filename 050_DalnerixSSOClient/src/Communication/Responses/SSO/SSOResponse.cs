/*
 * Parses an HTTP response body as the SSO JSON envelope and keeps the numeric code, the message,
 * and the params object flattened into a string dictionary. The constructor rejects a null or
 * empty body with ArgumentException, and malformed JSON fails in JObject.Parse.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Newtonsoft.Json.Linq;

namespace Dalnerix.SSO.Client.Communication.Responses.SSO
{
    internal class SSOResponse : HTTPResponse
    {
        public int Code { get; private set; }

        public string Message { get; private set; }

        public Dictionary<string, string> Parameters { get; private set; }

        public SSOResponse(HttpStatusCode responseCode, string redirectUrl, string body) : base(responseCode, redirectUrl, body)
        {
            if (string.IsNullOrEmpty(body))
            {
                throw new ArgumentException("body");
            }

            var obj = JObject.Parse(body);

            Code = obj.Value<int>("code");
            Message = obj.Value<string>("message");

            var parametersObj = obj.Value<JObject>("params");

            Parameters = new Dictionary<string, string>();

            if (parametersObj != null)
            {
                foreach (var token in parametersObj.Children())
                {
                    if (token.Type == JTokenType.Property)
                    {
                        var property = (JProperty)token;
                        // Each value is stored as its ToString text, so a nested object becomes
                        // its JSON text rather than a sub-dictionary.
                        Parameters.Add(property.Name, property.Value.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Looks up a parameter by its exact name; an absent name throws KeyNotFoundException.
        /// </summary>
        public string this[string paramName]
        {
            get
            {
                return Parameters[paramName];
            }
        }
    }
}
