/*
 * Two choices: an action chain continues or finishes.
 */
namespace Synchronization.ObserversCommon.Enums;

public enum ActionChainPolicy
{
    ContinueAction,
    FinishAction
}
