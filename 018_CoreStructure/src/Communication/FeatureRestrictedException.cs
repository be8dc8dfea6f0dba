/*
 * Thrown by BackendCommunicationExceptionHelper when the backend reports error type
 * featureRestricted.
 */
using System;

namespace CoreStructure.Communication
{
    public class FeatureRestrictedException : Exception
    {
    }
}
