/*
 * Numeric codes for API error cases. Each value is set explicitly, so reordering members does not
 * change the numbers. InternalServerError is 500, and the other codes run from 100 to 116 in
 * declaration order.
 */
namespace ApiErp
{
    public enum ExceptionCode
    {
        InternalServerError = 500,
        InvalidCredentials = 100,
        AccountExpired = 101,
        AccountSuspended = 102,
        ServiceFound = 103,
        MissingArsRegulations = 104,
        SelectedAccountBlocked = 105,
        SSOAccountLocked = 106,
        TokenNotFound = 107,
        ClientVersionNotSupported = 108,
        ScheduleNotFound = 109,
        DatabaseBackupNotFound = 110,
        SqlInsufficientPermissions = 111,
        SessionLimitExceeded = 112,
        DatabaseBackupsNumberExceeded = 113,
        ServerConnectionFailed = 114,
        RemoteApiAccessForbidden = 115,
        SQLServerBackupDisabledForAccount = 116
    }
}
