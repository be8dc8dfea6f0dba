/*
 * Decides whether the backup login may back up a database. It connects through the given connector
 * with SQL or Windows authentication, then checks server and database role membership. The
 * connection is disconnected in finally, whether the check returns or throws.
 * ConnectionFailureException becomes a more specific exception when the inner SQL error is
 * recognised, and ServerConectionFailedException otherwise; other exceptions pass through
 * unchanged.
 */
using System;
using System.Security.Principal;
using Microsoft.Data.SqlClient;
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using MSSqlServerBackup.Exceptions;
using MSSqlServerBackup.Workflow.Services.Impl;
using NLog;

namespace MSSqlServerBackup.MSSqlServerDbFacade.Validators
{
    public class SqlPermissionsValidator : ISqlPermissionsValidator
    {
        public bool VerifyPermission(IDbBackupParams backupParams, string database, ILogger logger, ISqlServerConnector serverConnector)
        {
            Server server = null;
            try
            {
                if(backupParams.AuthenticationType == CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces.AuthenticationType.SqlServer)
                {
                    server = serverConnector.ConnectToServer(backupParams.ServerName, backupParams.Login, backupParams.Password);
                    return VerifyBackupPermissions(server, database, backupParams.Login, logger);
                }
                else
                {
                    server = serverConnector.ConnectToServer(backupParams.ServerName);
                    string windowsUser = WindowsIdentity.GetCurrent().Name;
                    return VerifyBackupPermissions(server, database, windowsUser, logger);
                }

            }
            catch(ConnectionFailureException ex)
            {
                ThrowIfKnownConnectionProblem(backupParams, logger, ex);
                throw new ServerConectionFailedException(backupParams.ServerName, ex);
            }
            finally
            {
                // server stays null when ConnectToServer threw, and ?. then skips the disconnect.
                server?.ConnectionContext.Disconnect();
            }
        }

        private bool VerifyBackupPermissions(Server server, string databaseName, string login, ILogger logger)
        {
            // Order of checks: sysadmin is enough on its own. Otherwise dbcreator is required,
            // plus db_owner or db_backupoperator in the database; e.g. a db_owner member without
            // dbcreator gets false.
            bool isSysAdmin = VerifyMembershipInServerRole(server, login, "sysadmin");
            if(isSysAdmin) return true;

            bool isDbCreator = VerifyMembershipInServerRole(server, login, "dbcreator");
            if(!isDbCreator) return false;

            Database db = server.Databases[databaseName];
            bool isDbOwner = VerifyMembershipInDatabaseRole(db, login, "db_owner", logger);
            if(isDbOwner) return true;

            bool isDbBackupOperator = VerifyMembershipInDatabaseRole(db, login, "db_backupoperator", logger);
            if(isDbBackupOperator) return true;

            return false;
        }

        private static bool VerifyMembershipInServerRole(Server server, string login, string role)
        {
            // A login not listed by name in server.Logins gives false without IsMember being
            // called.
            return server.Logins.Contains(login) && server.Logins[login].IsMember(role);
        }

        // Goes through each user and checks if the current user is a member of a database role 
        // 'db' - database that is going to be checked 
        // 'userName' - current user
        // 'role' - db role 
        private static bool VerifyMembershipInDatabaseRole(Database db, string userName, string role, ILogger logger)
        {
            try
            {
                // A member matches either the login name or the name of the first database user
                // mapped to that login. A missing database or role throws inside the try, is
                // logged and gives false.
                foreach(string member in db.Roles[role].EnumMembers())
                {
                    User userInDatabase = null;
                    foreach(User user in db.Users)
                    {
                        if(user.Login != userName)
                            continue;

                        userInDatabase = user;
                        break;
                    }

                    if(userInDatabase != null && (member == userName || member == userInDatabase.Name))
                    {
                        return true;
                    }
                }
            }
            catch(Exception ex)
            {
                logger.Error(ex);
            }
            return false;
        }

        private static void ThrowIfKnownConnectionProblem(IDbBackupParams backupParams, ILogger logger, ConnectionFailureException ex)
        {
            // Throws for recognised errors. If none matches, it returns, and the caller throws
            // ServerConectionFailedException.
            var sqlException = ex.InnerException as SqlException;
            logger.Error("{message}{sqlErrorCode}{errorMessage}", "Connection error to SQL server", sqlException?.Number, sqlException?.Message);
            // A missing inner SqlException is handled the same way as a certificate or target
            // error.
            if(sqlException == null || SqlExceptionChecker.IsSqlConnectionTargetOrCertificateError(sqlException))
            {
                throw new ServerConnectionCertificateException(backupParams.ServerName, ex);
            }

            if(sqlException.Number == -2146893022)
            {
                throw new NoBackupPermissionException(ex.InnerException);
            }
            else if(SqlExceptionChecker.IsInvalidLoginCredentialsError(sqlException))
            {
                throw new SqlServerAuthenticationException(ex.InnerException);
            }
        }
    }
}
