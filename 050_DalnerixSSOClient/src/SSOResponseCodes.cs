/*
 * Internal result codes from the SSO service, where 0 means success.
 */
namespace Dalnerix.SSO.Client
{
    internal static class SSOResponseCodes
    {
        public const int SsoOk = 0;
        public const int UnauthorizedLocation = 1;
        public const int UnauthorizedApp = 2;
        public const int UserNotFound = 12;
        public const int AccountTemporaryBlocked = 17;
        /// <summary>
        /// 13 is listed after 17, so don't infer a code from its position.
        /// </summary>
        public const int InvalidPassword = 13;
    }
}
