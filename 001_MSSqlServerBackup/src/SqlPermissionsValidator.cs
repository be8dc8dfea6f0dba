/*
 * Decides whether the login in the backup parameters may back up a database. With Windows
 * authentication, a successful connection alone yields true. SQL Server logins are checked through
 * SMO: sysadmin passes, otherwise dbcreator is required together with db_owner or
 * db_backupoperator membership in the target database. A connection failure is rethrown as
 * ServerConectionFailedException carrying the server name.
 */
#region Usings

using System;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;
using AuthenticationType = CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces.AuthenticationType;
using MSSqlServerBackup.Exceptions;
using NLog;

#endregion

namespace MSSqlServerBackup
{
	internal static class SqlPermissionsValidator
	{
		public static bool VerifyPermission(NewDBBackupParams backupParams, string database, ILogger logger)
		{
			try
			{
				if (backupParams.AuthenticationType == AuthenticationType.SqlServer)
				{
					return VerifyBackupPermissions(SQLServerConnector.ConnectToServer(backupParams.ServerName, backupParams.Login, backupParams.Password), database, backupParams.Login, logger);
				}

				SQLServerConnector.ConnectToServer(backupParams.ServerName);
				return true;
			}
			catch (ConnectionFailureException ex)
			{
				throw new ServerConectionFailedException(backupParams.ServerName, ex);
			}
		}

		private static bool VerifyBackupPermissions(Server server, string databaseName, string login, ILogger logger)
		{
			if (VerifyMembershipInServerRole(server, login, "sysadmin"))
			{
				return true;
			}

			// Without dbcreator the login fails here, even if it is db_owner of the database.
			if (!VerifyMembershipInServerRole(server, login, "dbcreator"))
			{
				return false;
			}

			var databaseForBackup = server.Databases[databaseName];

			if (VerifyMembershipInDatabaseRole(databaseForBackup, login, "db_owner", logger))
			{
				return true;
			}

			if (VerifyMembershipInDatabaseRole(databaseForBackup, login, "db_backupoperator", logger))
			{
				return true;
			}

			return false;
		}

		private static bool VerifyMembershipInServerRole(Server server, string login, string role)
		{
			// Checking Contains first makes a login the server does not have yield false.
			return (server.Logins.Contains(login) && server.Logins[login].IsMember(role));
		}

		private static bool VerifyMembershipInDatabaseRole(Database db, string userName, string role, ILogger logger)
		{
			try
			{
				Microsoft.SqlServer.Management.Smo.DatabaseRole dbRsoles = db.Roles[role];
				var enumMembers = dbRsoles.EnumMembers();
				// For each role member, the database user mapped to the login is looked up; the
				// member matches by login or user name, so login "app" mapped to user "appuser"
				// matches member "appuser".
				foreach (string member in enumMembers)
				{
					User user = null;

					foreach (User item in db.Users)
					{
						if (item.Login != userName) continue;

						user = item;
						break;
					}

					if (user != null)
					{
						if (member == userName || member == user.Name)
						{
							return true;
						}
					}
				}
			}
			catch (Exception ex)
			{
				logger.Error(ex);
			}

			return false;
		}
	}
}
