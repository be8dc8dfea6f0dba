/*
 * Builds the creation request for a database backup task from a DatabaseBackupTask model. The task
 * covers one database on one server instance, keeps a set number of backups, has no automatic
 * adding of new databases, and uses the given schedule.
 */
using System.Collections.Generic;
using System.Linq;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using ApiControllers;
using ApiControllers.Requests;

namespace galraRix.Api.ModelMapping
{
    [System.Serializable]
    public class MultiDbTaskMapper : IMultiDbTaskMapper
    {
        /// <summary>
        /// Name joins instance and database with a space, so instance SQLEXPRESS and database
        /// OPTIMA give "SQLEXPRESS OPTIMA". Password elements are joined with no separator, and a
        /// null password stays null. Only UserPassword maps to SqlServer authentication; any other
        /// value maps to WindowsNT. MaxFiles is cast to uint, so 7 becomes NumberOfBackups 7.
        /// </summary>
        public AddMultiDbTaskAPIModel BuildMultiDbTaskCreationRequest(DatabaseBackupTask erpModel, System.Guid scheduleApiId)
        {
            return new AddMultiDbTaskAPIModel
            {
                Name = erpModel.InstanceName + " " + erpModel.DatabaseName,
                Server = new ServerInfo { Name = erpModel.InstanceName },
                Authentication = new AuthAPIModel
                {
                    Login = erpModel.User,
                    Password = erpModel.Password == null ? null : string.Join(string.Empty, erpModel.Password),
                    Type = erpModel.AuthenticationType == AuthenticationType.UserPassword
                        ? CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces.AuthenticationType.SqlServer
                        : CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces.AuthenticationType.WindowsNT
                },
                Scope = new ScopeAPIModel
                {
                    DatabaseNames = new List<string>
                    {
                        erpModel.DatabaseName
                    },
                    Type = CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces.ScopeType.SelectedDatabases,
                    AutomaticallyAddNewDatabases = false
                },
                Retention = new RetentionApiModel
                {
                    Type = RetentionType.NumberOfBackups,
                    NumberOfBackups = (uint)erpModel.MaxFiles
                },
                Encrypted = erpModel.Encrypted,
                ScheduleSettings = new ScheduleAPIModel(scheduleApiId),
                TaskSource = CoreStructure.FunctionalSubsystems.DatabaseBackup.Enums.TaskSource.OPTIMA
            };
        }
    }
}
