/*
 * Maps settings exceptions to HTTP error responses, covering VSS, folders, inactivity time and the
 * PIN. Each case pairs one exception type with a status code and an ApiResponseTypes member. The
 * status follows the fault: 400 for missing values, a disabled VSS or an unset PIN, and 403 for a
 * wrong current PIN or a refused PIN change. A missing folder gives 404 and a corrupted PIN flag
 * gives 500.
 */
using HighLevel.Managers.Settings;
using Microsoft.AspNetCore.Mvc.Filters;
using ApiControllers.ExceptionFilterStuff.ExceptionTypes;
using System;
using CoreStructure.HighLevel.Exceptions.Pin;

namespace ApiControllers.ExceptionFilterStuff.ExceptionsFilters
{
    class SettingsExceptionFilter : AgentExceptionFilterBase
    {
        protected override ErrorResponseInformation ProcessException(ExceptionContext context)
        {
            switch (context.Exception)
            {
                case VssIsDisabledException _:
                    return new ErrorResponseInformation(400, new ApiControllers.SqlServerInformation.SpecificErrorResponse(ApiResponseTypes.VssIsDisabled));

                case FolderNotExistException _:
                    // Only the folder case adds a subtype, FileOrFolderDoesNotExist, under the
                    // generic ItemNotFound type.
                    return new ErrorResponseInformation(404, new ApiControllers.SqlServerInformation.SpecificErrorResponse(ApiResponseTypes.ItemNotFound, ApiResponseSubtypes.FileOrFolderDoesNotExist));

                case MissingCurrentPinException _:
                    return new ErrorResponseInformation(400, new ApiControllers.SqlServerInformation.SpecificErrorResponse(ApiResponseTypes.MissingCurrentPin));

                case MissingInactivityTimeException _:
                    return new ErrorResponseInformation(400, new ApiControllers.SqlServerInformation.SpecificErrorResponse(ApiResponseTypes.MissingInactivityTime));

                // A wrong current PIN gives 403, whereas an absent current PIN is reported above
                // as 400.
                case IncorrectCurrentPinException _:
                    return new ErrorResponseInformation(403, new ApiControllers.SqlServerInformation.SpecificErrorResponse(ApiResponseTypes.IncorrectCurrentPin));

                case PinSetNotAllowedException _:
                    return new ErrorResponseInformation(403, new ApiControllers.SqlServerInformation.SpecificErrorResponse(ApiResponseTypes.PinSetNotAllowed));

                case PinNotSetException _:
                    return new ErrorResponseInformation(400, new ApiControllers.SqlServerInformation.SpecificErrorResponse(ApiResponseTypes.PinNotSet));

                case CorruptedPinFlagException _:
                    return new ErrorResponseInformation(500, new ApiControllers.SqlServerInformation.SpecificErrorResponse(ApiResponseTypes.CorruptedPinFlag));
            }

            // Any exception not listed yields null, so this filter supplies no response for it.
            return null;
        }
    }
}
