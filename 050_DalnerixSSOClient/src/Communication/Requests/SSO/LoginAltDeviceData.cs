/*
 * JSON body describing a device, written with the lowercase keys "uuid" and "type" through
 * Newtonsoft property attributes.
 */
using System;
using System.Reflection;

namespace Dalnerix.SSO.Client.Communication.Requests.SSO
{
    [Obfuscation(Exclude = true)]
    internal class LoginAltDeviceData
    {
        [Newtonsoft.Json.JsonProperty("uuid")]
        public string Uuid { get; set; }

        [Newtonsoft.Json.JsonProperty("type")]
        public string Type { get; set; }
    }
}
