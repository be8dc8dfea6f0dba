/*
 * The outcome of trying to satisfy a synchronization request: either accepted or to be removed.
 */
namespace Synchronization.ObserversCommon.SynchronizationRequests
{
    enum AfterSatisfactionTrying
    {
        RequestAccepted,
        RemoveRequest
    }
}
