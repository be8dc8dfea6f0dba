/*
 * Declares a true-or-false permission check for one database, given backup parameters, a logger
 * and a server connector.
 */
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using NLog;
using MSSqlServerBackup.Workflow.Services.Impl;

namespace MSSqlServerBackup.MSSqlServerDbFacade.Validators;

public interface ISqlPermissionsValidator
{
    public bool VerifyPermission(IDbBackupParams backupParams, string database, ILogger logger,
        ISqlServerConnector serverConnector);
}
