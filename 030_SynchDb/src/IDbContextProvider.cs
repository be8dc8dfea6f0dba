/*
 * Declares a factory that creates a SynchEntitiesDbContext without arguments.
 */
namespace SynchDb
{
    public interface IDbContextProvider
    {
        SynchEntitiesDbContext CreateContext();
    }
}
