/*
 * States a synchronization request reports through its State property.
 */
namespace Synchronization.ObserversCommon.Enums;

public enum SynchronizationRequestState
{
    Unbinded,
    BindedNewlyRecovered,
    BindedPending,
    Completed,
    Disposed
}
