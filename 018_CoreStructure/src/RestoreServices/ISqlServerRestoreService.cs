namespace CoreStructure.RestoreServices
{
    /// <summary>
    /// Restores SQL Server databases from their backups.
    /// </summary>
    public interface ISqlServerRestoreService : IDatabaseRestoreService
    {
    }
}
