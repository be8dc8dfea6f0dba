namespace Dalnerix.SSO.Client.Communication
{
    /// <summary>
    /// The "code" that the SSO server puts in its answers, at the values that SSOResponseCodes gives;
    /// the invalid rid, which SSOResponseCodes does not name, comes after them.
    /// </summary>
    internal enum StatusCode
    {
        StatusOk = SSOResponseCodes.SsoOk,
        StatusUnauthorized = SSOResponseCodes.UnauthorizedLocation,
        StatusNoAuthorization = SSOResponseCodes.UnauthorizedApp,
        StatusInvalidLoginOrPassword = SSOResponseCodes.InvalidPassword,
        StatusAccountTemporarilyBlocked = SSOResponseCodes.AccountTemporaryBlocked,
        StatusInvalidOrNoLongerValidRid
    }
}
