/*
 * Serializes DatabaseBackupProcessInformation as camel-case JSON with enums as strings, listing
 * ProcessId as the property to leave out.
 */
using System.Linq.Expressions;
using CoreStructure.Activities;
using MSSqlServerBackup.Workflow.State;

namespace ActivitiesImpl
{
    public class DatabaseBackupProcessInformationActivitySerializer : NewtonsoftActivitySerializer<DatabaseBackupProcessInformation>, IActivitySerializer<DatabaseBackupProcessInformation>
    {
        /// <summary>
        /// The base constructor calls this, so it runs before this class's constructor body.
        /// </summary>
        protected override Newtonsoft.Json.Serialization.IContractResolver GetContractResolver()
        {
            return IgnorePropertiesContractResolver<DatabaseBackupProcessInformation>.Build(GetNamingStrategy(), 
                x => x.ProcessId);
        }
    }
}
