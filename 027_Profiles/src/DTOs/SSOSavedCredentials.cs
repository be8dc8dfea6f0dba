/*
 * Keeps an SSO hash with Alt and OldAlt and turns them into a single string and back again.
 * ToString writes JSON, encodes it as UTF-8 and then as Base64; Create undoes these steps in
 * reverse order.
 */
using System;
using System.Text;
using Newtonsoft.Json;

using JsonConv = Newtonsoft.Json.JsonConvert;

namespace Profiles.DTOs
{
    [Serializable]
    public class SSOSavedCredentials
    {
        public string SSOHash { get; private set; }
        public string Alt { get; private set; }
        public string OldAlt { get; private set; }

        public SSOSavedCredentials(string ssoHash, string alt, string oldAlt)
        {
            SSOHash = ssoHash;
            Alt = alt;
            OldAlt = oldAlt;
        }

        public static SSOSavedCredentials Create(string encoded)
        {
            // Input that is not valid Base64 makes Convert.FromBase64String throw a
            // FormatException.
            return JsonConv.DeserializeObject<SSOSavedCredentials>(
                Encoding.UTF8.GetString(Convert.FromBase64String(encoded)));
        }

        public override string ToString()
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonConv.SerializeObject(this)));
        }
    }
}
