namespace Dalnerix.SSO.Client.Communication
{
    /// <summary>
    /// The "code" that the SSO server puts in its answers: the values that SSOResponseCodes names,
    /// and the two unauthorized kinds and the invalid rid after them.
    /// </summary>
    internal enum StatusCode
    {
        StatusOk = SSOResponseCodes.SsoOk,
        StatusUnauthorized = SSOResponseCodes.UnauthorizedLocation,
        StatusNoAuthorization = SSOResponseCodes.UnauthorizedApp,
        StatusInvalidLoginOrPassword = SSOResponseCodes.InvalidPassword,
        StatusAccountTemporarilyBlocked = SSOResponseCodes.AccountTemporaryBlocked,
        StatusInvalidOrNoLongerValidRid = 18
    }
}
