/*
 * Refers to one stored recovery record by its integer id, and can remove it.
 */
namespace CoreStructure.CrashRecovery
{
    public interface ICrashRecoveryInfoHandle
    {
        int Id { get; }
        void Remove();
    }
}
