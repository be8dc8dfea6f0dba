/*
 * Reasons an element could not be handled during iteration, such as a failed lock.
 */
namespace Synchronization.ObserversCommon.Enums;

public enum IterateProblemWithMe
{
    CannotRetrieveLocalElement,
    FilterForbids,
    CannotRetrieveDatabaseElement,
    NotUnderObservedRoot,
    CannotLock
}
