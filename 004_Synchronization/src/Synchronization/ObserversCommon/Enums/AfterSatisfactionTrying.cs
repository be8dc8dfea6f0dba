/*
 * Values TrySatisfyRequest returns: RequestAccepted or RemoveRequest.
 */
namespace Synchronization.ObserversCommon.Enums;

public enum AfterSatisfactionTrying
{
    RequestAccepted,
    RemoveRequest
}
