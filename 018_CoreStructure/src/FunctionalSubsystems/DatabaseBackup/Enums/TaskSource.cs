/*
 * Origin of a database task; each EnumMember value matches its member name.
 */
using System.Runtime.Serialization;

namespace CoreStructure.FunctionalSubsystems.DatabaseBackup.Enums
{
    public enum TaskSource
    {
        [EnumMember(Value = "OPTIMA")] OPTIMA,
        [EnumMember(Value = "IBARD")] IBARD,
    }
}
