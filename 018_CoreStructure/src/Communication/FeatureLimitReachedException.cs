/*
 * Thrown by BackendCommunicationExceptionHelper when the backend reports error type
 * featureLimitReached.
 */
using System;

namespace CoreStructure.Communication
{
    public class FeatureLimitReachedException : Exception
    {

    }
}
