/*
 * Shape of an SSO error body: an error object with a numeric code, message, uuid and string
 * params, which SSOResponseValidator switches on.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Reflection;

namespace Dalnerix.SSO.Client.Communication.Responses
{
    [Obfuscation(Exclude = true)]
    public class ErrorResponse
    {
        public Error Error { get; set; }
    }

    [Obfuscation(Exclude = true)]
    public class Error
    {
        public int Code { get; set; }
        public string Message { get; set; }
        public string Uuid { get; set; }
        public Dictionary<string, string> Params { get; set; }
    }


}
