/*
 * Pairs a column name with its DbType; both fields are fixed at construction.
 */
using System.Data;

namespace DbCommonTools
{
    public class TableAttributeData
    {
        public readonly string Name;
        public readonly DbType DatabaseType;

        public TableAttributeData(string name, DbType databaseType)
        {
            Name = name;
            DatabaseType = databaseType;
        }
    }
}
