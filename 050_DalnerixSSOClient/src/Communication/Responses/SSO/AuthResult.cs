using System.Reflection;
using System.Runtime.InteropServices;
using Newtonsoft.Json;

namespace Dalnerix.SSO.Client.Communication.Responses.SSO
{
    /// <summary> Represents a successful login response. </summary>
    [ComVisible(true)]
    [Guid("E2F6EB72-0739-45A6-AC17-A50DA4AC0E17")]
    [Obfuscation(Exclude = true)]
    internal class AuthResult : IAuthResult
    {
        /// <summary> The session parameters (tgt, hash and rid). </summary>
        public ISSOSessionParameters SessionParameters { get; internal set; }

        /// <summary> The ALT received by a successful login. </summary>
        public string AutologonToken { get; internal set; }


        /// <summary>
        /// This parameterless constructor exists only for JSON deserialization and cannot be called
        /// from outside.
        /// </summary>
        private AuthResult()
        {
        }

        internal AuthResult(string autologonToken, ISSOSessionParameters sessionParameters)
        {
            AutologonToken = autologonToken;
            SessionParameters = sessionParameters;
        }

        /// <summary>
        /// This serializes the ALT and session parameters as plain JSON text.
        /// </summary>
        public override string ToString()
        {
            return JsonConvert.SerializeObject(this, Formatting.None);
        }
    }
}
