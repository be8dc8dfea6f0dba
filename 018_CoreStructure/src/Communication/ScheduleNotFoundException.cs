/*
 * Thrown by BackendCommunicationExceptionHelper for an itemNotFound error whose specific type is
 * scheduleNotFound.
 */
using System;

namespace CoreStructure.Communication
{
    public class ScheduleNotFoundException : Exception
    {
    }
}
