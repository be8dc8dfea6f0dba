/*
 * Relative endpoint paths for the profile and avatar service, each starting with a slash.
 */
namespace Dalnerix.SSO.Client
{
    internal static class CSMPaths
    {
        public const string Rid = "/authenticate/rid";

        public const string Profile = "/profile/";

        public const string Avatar = "/avatar/";

        /// <summary>
        /// Braced segments are filled per request with the user hash and an avatar size.
        /// </summary>
        public const string GetAvatar = "/avatar/{ssoHash}/{size}/";
    }
}
