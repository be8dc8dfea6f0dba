/*
 * Contract for types that report a drive name through GetDriveName.
 */
namespace GarraNia.Paths.LocalPaths
{
    public interface IDriveName
    {
        string GetDriveName();
    }
}
