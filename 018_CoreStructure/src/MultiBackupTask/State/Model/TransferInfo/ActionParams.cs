namespace CoreStructure.MultiBackupTask.State.Model.TransferInfo
{
    /// <summary>
    /// Parameters of an analysis action, sent with it as { "Database": ... }.
    /// </summary>
    public class AnalysisParams<T>
    {
        public AnalysisParams(T database)
        {
            Database = database;
        }

        public T Database { get; }
    }

    /// <summary>
    /// Parameters of an action on one database, sent with it as { "DatabaseName": ... }.
    /// </summary>
    public class DatabaseActionParams<T>
    {
        public DatabaseActionParams(T databaseName)
        {
            DatabaseName = databaseName;
        }

        public T DatabaseName { get; }
    }
}
