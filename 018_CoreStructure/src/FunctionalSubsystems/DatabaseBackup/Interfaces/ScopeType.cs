/*
 * Whether a backup covers all databases or only selected ones.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces
{
    public enum ScopeType
    {
        AllDatabases, SelectedDatabases
    }
}
