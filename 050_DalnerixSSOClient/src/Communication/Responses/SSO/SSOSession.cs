/*
 * RestSharp model that pairs a Tgt with the ssoHash key, which lands in UserHash.
 */
using RestSharp.Deserializers;

namespace Dalnerix.SSO.Client.Communication.Responses.SSO
{
    public class SSOSession
    {
        public string Tgt { get; set; }

        [DeserializeAs(Name = "ssoHash")]
        public string UserHash { get; set; }
    }
}
