/*
 * Makes sure the login whose SID is the Local System account is a member of the server's sysadmin
 * role. For the role named sysadmin it walks the server's logins and compares each login's SID
 * bytes with Local System. On a match it adds the login if it is not already a member, logs the
 * change, and stops scanning.
 */
namespace MSSqlServerBackup
{
    using System.Linq;
    using System.Security.Principal;
    using Microsoft.SqlServer.Management.Smo;
    using NLog;

    public class MsSqlServerPermissionFixer : IMsSqlServerPermissionFixer
    {
        private readonly ILogger _logger;

        private SecurityIdentifier
            _localSystem = new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null);

        public MsSqlServerPermissionFixer(ILogger logger)
        {
            _logger = logger;
        }

        public void FixPermissions(Server server)
        {
            foreach (ServerRole r in server.Roles)
            {
                if (r.Name == "sysadmin")
                {
                    foreach (Login l in server.Logins)
                    {
                        try
                        {
                            // SID bytes that do not form a valid Windows SID make the constructor
                            // throw ArgumentException; the catch below logs a warning and the scan
                            // goes on with the next login.
                            if (_localSystem.Equals(new SecurityIdentifier(l.Sid, 0)))
                            {
                                if (r.EnumServerRoleMembers().Contains(l.Name) == false)
                                {
                                    r.AddMember(l.Name);
                                    _logger.Info("{message} {loginName}", "Added sysadmin role to MS Sql Server login", l?.Name);
                                }

                                // Stops at the first matching login, whether or not it had to be
                                // added.
                                break;
                            }
                        }
                        catch (System.ArgumentException)
                        {
                            _logger.Warn("{message}", "Error when trying to fix permission");
                        }
                    }
                }
            }
        }
    }
}
