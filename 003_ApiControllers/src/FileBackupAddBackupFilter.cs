/*
 * Turns exceptions thrown by the file backup endpoints into HTTP error responses, each with an
 * error type and an optional subtype. FilesBackupController applies it as a class attribute, so
 * every action on that controller passes through it. ProcessException switches on the exception's
 * runtime type, and the first case that matches builds the response. Every listed case answers
 * with status 400. Any other exception goes to the base filter.
 */
using System;
using ApiControllers.ExceptionFilterStuff;
using ApiControllers.SqlServerInformation;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.Exceptions;
using CoreStructure.HighLevel.Exceptions;
using HighLevel.Managers.FilesBackupsServices;
using HighLevel.Managers.FilesBackupsServices.Exceptions;
using Microsoft.AspNetCore.Mvc.Filters;
using RsyncCommunication.Exceptions;
using ErrSubtypes = ApiControllers.ExceptionFilterStuff.ExceptionTypes.ApiResponseSubtypes;
using ErrTypes = ApiControllers.ExceptionFilterStuff.ExceptionTypes.ApiResponseTypes;

namespace ApiControllers
{
  internal class FileBackupAddBackupFilter : AgentExceptionFilterBase
  {
    protected override ErrorResponseInformation ProcessException(ExceptionContext context)
    {
      switch (context.Exception)
      {
        // This is the only case that passes data from the exception: the missing path goes into
        // the response, so the client learns which entry failed.
        case FileDoesNotExistOnLocalPathException fileDoesNotExistOnLocalPathException:
          return new ErrorResponseInformation(400,
                    SpecificErrorResponse.FileOrDirectoryNotFound(fileDoesNotExistOnLocalPathException.FilePath));
        case FileExistInCloudException _:
          return new ErrorResponseInformation(400, new SpecificErrorResponse(ErrTypes.ItemAlreadyExists,
                    ErrSubtypes.ItemExistsInCloud, null));
        case UriFormatException _:
          return new ErrorResponseInformation(400, new SpecificErrorResponse(ErrTypes.ConnectionError,
                                                        ErrSubtypes.InvalidUri,null));
        case ConnectToPathException _:
          return new ErrorResponseInformation(400, new SpecificErrorResponse(ErrTypes.ConnectionError,
                    ErrSubtypes.ConnectToPathError, null));
        case AuthorizationException _:
          return new ErrorResponseInformation(400, new SpecificErrorResponse(ErrTypes.ConnectionError,
                    ErrSubtypes.Auth, null));
        case SmbConnectionException _:
          return new ErrorResponseInformation(400, new SpecificErrorResponse(ErrTypes.ConnectionError,
                    ErrSubtypes.SmbError, null));
        case FolderContainsSynchronizedElementsException _:
          return new ErrorResponseInformation(400, new SpecificErrorResponse(ErrTypes.OperationConflict,
                    ErrSubtypes.FolderContainsBackedUpItem, null));
        // Only the error type is set here, with no subtype or extra data.
        case WrongStatusException _:
          return new ErrorResponseInformation(400, new SpecificErrorResponse(ErrTypes.ElementIsAlreadySynchronized, null, null));
        case TaskNameAlreadyExistsException _:
          return new ErrorResponseInformation(400, new SpecificErrorResponse(ErrTypes.ItemAlreadyExists, null, null));
      }
      // Any type not listed above falls back to the base class's handling.
      return base.ProcessException(context);
    }
  }
}
