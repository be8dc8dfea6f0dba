/*
 * Include or exclude filter mode, serialized through EnumMember as lower-case include and exclude.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces
{
    public enum BackupFilterType
    {
        [EnumMember(Value = "include")] Include,
        [EnumMember(Value = "exclude")] Exclude
    }
}
