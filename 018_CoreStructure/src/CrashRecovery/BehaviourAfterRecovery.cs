/*
 * Value returned by a recovery step that chooses whether its stored recovery info stays in the
 * database, in memory, or is removed.
 */
namespace CoreStructure.CrashRecovery
{
    public enum BehaviourAfterRecovery
    {
        KeepInfoInDatabaseOnly,
        RemoveInfoFromMemoryAndDatabase,
        KeepInfoInDatabase
    }
}
