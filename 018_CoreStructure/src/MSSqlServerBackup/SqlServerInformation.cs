/*
 * Holds the databases found on a database server. The list starts empty rather than null.
 */
using System.Collections.Generic;

namespace CoreStructure.MSSqlServerBackup
{
    public class SqlServerInformation
    {
        public List<DatabaseInfo> Databases { get; set; }

        public SqlServerInformation()
        {
            Databases = new List<DatabaseInfo>();
        }
    }
}
