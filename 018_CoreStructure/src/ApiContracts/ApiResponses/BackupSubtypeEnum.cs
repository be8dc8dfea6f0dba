/*
 * Finer backup kinds for API responses, with Unknown as the last member.
 */
namespace CoreStructure.ApiContracts.ApiResponses
{
    public enum BackupSubtypeEnum
    {
        SqlServer,
        Postgres,
        LocalFile,
        NetworkLocation,
        Unknown,
    }
}
