/*
 * Relative endpoint paths for the SSO service; unlike CSMPaths they have no leading slash, and
 * AttachRid ends in one.
 */
namespace Dalnerix.SSO.Client
{
    internal static class SSOPaths
    {
        public const string GetRid = "secured/get-rid";

        public const string AttachRid = "authenticate/attach-rid/";

        public const string PreLoginAlt = "pre-login-alt";

        public const string ForkTgt = "fork-tgt";

        public const string LoginAlt = "login-alt";

        public const string GotoWWW = "secured/get-gtw";

        public const string Logout = "logout";

        public const string Login = "login";

        public const string GetAdressing = "ga";
    }
}
