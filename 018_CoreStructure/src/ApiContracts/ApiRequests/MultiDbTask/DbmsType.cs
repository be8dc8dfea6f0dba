/*
 * Lists two DBMS kinds, SqlServer and Postgres, for multi-database task requests.
 */
namespace CoreStructure.ApiContracts.ApiRequests.MultiDbTask
{
    public enum DbmsType
    {
        SqlServer,
        Postgres,
    }
}
