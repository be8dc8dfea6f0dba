/*
 * A two-valued choice of whether an action chain continues or finishes.
 */
namespace Synchronization.ObserversCommon
{
    enum ActionChainPolicy
    {
        ContinueAction, FinishAction
    }
}
