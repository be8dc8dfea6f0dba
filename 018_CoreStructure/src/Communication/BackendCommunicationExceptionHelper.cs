/*
 * Turns a backend error response body into a specific exception type when its error type is one of
 * a few known values.
 */
using Newtonsoft.Json;
using System;

namespace CoreStructure.Communication
{
    public static class BackendCommunicationExceptionHelper
    {
        /// <summary>
        /// Parses ReceivedContent as JSON and swallows any parse failure. If nothing parses or no
        /// type matches, it returns normally without throwing. For example, type "itemNotFound"
        /// with specificType "scheduleNotFound" throws ScheduleNotFoundException, while the same
        /// type with any other specificType returns.
        /// </summary>
        public static void ThrowBackendCommunicationException(BackendCommunicationException ex)
        {
            ErrorResponse errorResponse = null;
            try
            {
                errorResponse = JsonConvert.DeserializeObject<ErrorResponse>(ex.ReceivedContent);
            }
            catch (Exception) { }

            if(errorResponse?.Error != null)
            {
                // Type strings are matched exactly, including case.
                switch (errorResponse.Error.Type)
                {
                    case "featureLimitReached":
                        throw new FeatureLimitReachedException();
                    case "featureRestricted":
                        throw new FeatureRestrictedException();
                    case "itemNotFound":
                        if(errorResponse.Error.SpecificType == "scheduleNotFound")
                            throw new ScheduleNotFoundException();
                        break;
                }
            }
        }

        /// <summary>
        /// Shape of the error JSON. Newtonsoft matches property names case-insensitively by
        /// default, so lower-case "error" and "type" keys bind.
        /// </summary>
        private class ErrorResponse
        {
            public ErrorInfo Error { get; set; }

            public class ErrorInfo
            {
                public string SpecificType { get; set; }
                public string Type { get; set; }
                public string Id { get; set; }
            }
        }
    }
}
