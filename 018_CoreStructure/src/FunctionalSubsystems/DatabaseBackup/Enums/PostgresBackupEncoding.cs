/*
 * Character encodings for Postgres backups. EnumMember values give the lower-case names used by
 * serializers that honor that attribute.
 */
using System.Runtime.Serialization;

namespace CoreStructure.FunctionalSubsystems.DatabaseBackup.Enums
{
    public enum PostgresBackupEncoding
    {
        /// <summary>
        /// Default has no EnumMember value, so such serializers fall back to the member name.
        /// </summary>
        Default,
        [EnumMember(Value = "utf8")] UTF8,
        [EnumMember(Value = "latin1")] LATIN1,
        [EnumMember(Value = "latin2")] LATIN2,
        [EnumMember(Value = "latin3")] LATIN3,
        [EnumMember(Value = "latin4")] LATIN4,
        [EnumMember(Value = "win1250")] WIN1250,
        [EnumMember(Value = "win1252")] WIN1252,
    }
}
