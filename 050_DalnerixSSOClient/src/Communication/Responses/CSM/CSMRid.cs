/*
 * Response model holding a single Rid string, with a public setter for deserialization.
 */
using System.Reflection;
using Newtonsoft.Json;
using RestSharp.Deserializers;
using System;

namespace Dalnerix.SSO.Client.Communication.Responses.CSM
{
    [Obfuscation(Exclude = true)]
    public class CSMRid
    {
        public String Rid { get; set; }
    }
}
