/*
 * Declares how a SynchEntitiesDbContext is obtained for given access options.
 */
using CoreStructure;

namespace SynchDb
{
    public interface IContextFromOptionsRetriever
    {
        SynchEntitiesDbContext GetContext(IDbAccessOptions options);
    }
}
