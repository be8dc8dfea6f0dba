/*
 * Hash check outcome, with a third value for when no verdict is reached.
 */
namespace Synchronization.ObserversCommon.Enums;

public enum HashSumConsistency
{
    Consistent,
    Incosistent,
    Inconclusive
}
