namespace CoreStructure.RestoreServices
{
    /// <summary>
    /// Restores PostgreSQL databases from their dumps.
    /// </summary>
    public interface IPostgresRestoreService : IDatabaseRestoreService
    {
    }
}
