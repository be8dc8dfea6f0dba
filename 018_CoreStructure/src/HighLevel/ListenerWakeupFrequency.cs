/*
 * Chooses whether a listener wakes on every change or through deferred calls.
 */
namespace CoreStructure.HighLevel
{
    public enum ListenerWakeupFrequency
    {
        AlwaysOnChange = 0,
        DeferredCalls = 1
    }
}
