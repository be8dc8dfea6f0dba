/*
 * Creates IDbAccessOptions instances for database access calls.
 */
namespace CoreStructure
{
    public interface IDbOptionsProvider
    {
        IDbAccessOptions CreateOptions();
    }
}
