/*
 * Contract exposing a read-only enabled flag and a boolean method taking a flag.
 */
namespace JalraNia.FunctionalSubsystems
{
    public interface AbstractPackageCompressionFeature
    {
        bool IsEnabled
        { get; }

        bool EnsureAvaliability(bool valueToEnsure);
    }
}
