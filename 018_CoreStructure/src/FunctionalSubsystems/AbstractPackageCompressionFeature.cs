/*
 * An interface whose one method takes the wanted availability as a bool and returns a bool.
 */
namespace CoreStructure.FunctionalSubsystems
{
    public interface AbstractPackageCompressionFeature
    {
        bool EnsureAvaliability(bool valueToEnsure);
    }
}
