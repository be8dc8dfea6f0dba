/*
 * Turns raw path strings into path wrapper types, and maps exceptions from lower layers into
 * standard .NET exceptions with Polish user messages. The path converters turn any failure of the
 * wrapper's Wrap call into an ArgumentException that names the bad value, so callers see one
 * exception type for bad input. TranslateExceptions runs an action and passes any exception to
 * TranslateException. That method throws a replacement chosen by the exception's type, falling
 * back to a plain Exception that keeps the message.
 */
using System;
using System.Diagnostics;
using CoreStructure.Communication.WebServices.Exceptions;
using CoreStructure.FunctionalSubsystems.CachedFileSystem.Exception;
using CoreStructure.HighLevel.Exceptions;
using CoreStructure.RemoteCommunication.Exceptions;
using GarraNia.Paths;
using GarraNia.Paths.LocalPaths;
using NLog;
using RsyncCommunication.Exceptions;
using ConnectionLostException = RsyncCommunication.Exceptions.ConnectionLostException;

namespace galraRix.Api.Helpers
{
    internal class ConversionHelper
    {
        private static readonly TraceSource _traceSource = new TraceSource("galraRix.Api");
        
        /// <summary>
        /// Delegates to the string overload with the item's FullPath, so a null netFolder fails
        /// with NullReferenceException before any wrapping.
        /// </summary>
        public static IBardVisualRemotePath ToRemotePath(INetItemInfo netFolder, string argName)
        {
            return ToRemotePath(netFolder.FullPath, argName);

        }
        /// <summary>
        /// Any exception from Wrap, of whatever kind, is replaced by ArgumentException, so the
        /// original exception and its stack are dropped.
        /// </summary>
        public static IBardVisualRemotePath ToRemotePath(string fullPath, string argName)
        {
            try
            {
                return IBardVisualRemotePath.Wrap(fullPath);
            }
            catch (Exception)
            {
                throw new ArgumentException($"{fullPath} nie jest prawidłową ścieżką galraRix.");
            }

        }

        public static IBardLocalPath ToLocalPath(string localPath, string argName, ILogger logger)
        {
            try
            {
                return IBardLocalPath.Wrap(localPath, logger);
            }
            catch (Exception)
            {
                throw new ArgumentException($"{localPath} nie jest prawidłową ścieżką lokalną.");
            }
        }

        /// <summary>
        /// Never returns, because every branch throws. Tests run top to bottom, and an inner cause
        /// can change the result. For example, CannotRetrieveFolderDataException wrapping
        /// WebServiceFileAccessDeniedException becomes UnauthorizedAccessException, while any other
        /// inner cause gives an IOException asking the user to retry.
        /// </summary>
        public static void TranslateException(Exception ex)
        {
            if (ex is WebServiceLogOnFailedException)
            {
                throw new System.Security.SecurityException(
                    "Nie powiodła się autoryzacja w usłudze IBARD. Sprawdź nazwę użytkownika i hasło.");
            }
            if (ex is CannotRetrieveFolderDataException)
            {
                if (ex.InnerException is WebServiceFileAccessDeniedException)
                {
                    throw new System.UnauthorizedAccessException("Brak dostępu do zasobu IBARD.");
                }
                throw new System.IO.IOException("Utracono połączenie z serwerami IBARD, spróbuj ponownie.");
            }

            if (ex is ConnectionLostException)
            {
                throw new System.IO.IOException("Utracono połączenie z serwerami IBARD, spróbuj ponownie.");
            }

            if (ex is WebServiceFileNotFoundException)
            {
                throw new System.IO.FileNotFoundException("Element nie istnieje na dysku IBARD.");
            }

            if (ex is FileSystemElementNotFoundException)
            {
                if (ex.InnerException is WebServiceFileAccessDeniedException)
                {
                    throw new System.UnauthorizedAccessException("Brak dostępu do zasobu IBARD.");
                }
                throw new System.IO.FileNotFoundException(ex.Message);
            }


            // Rethrown as a new SecurityException that carries only the message, so the original
            // stack trace and inner exception are lost.
            if (ex is System.Security.SecurityException)
            {
                throw new System.Security.SecurityException(ex.Message);
            }

            if (ex is SynchronizationSubtreeIsLockedException)
            {
                // Uses ToString rather than Message, so the new message also carries the original
                // type name and stack trace.
                throw new InvalidOperationException(ex.ToString());
            }

            if (ex is FileAccessDeniedException)
            {
                throw new System.UnauthorizedAccessException("Brak dostępu do zasobu IBARD.");
            }

            if (ex is ConcurrentSharingAndSynchronizationException)
            {
                throw new Exception("Plik nie może być równocześnie synchronizowany i udostępniony do zapisu.");
            }

            if (ex is FileNotFoundOnStorageException)
            {
                throw new Exception("Brak dostępu do pliku.");
            }

            // For any unmatched type, the message and inner exception are kept but the type
            // becomes plain Exception, so callers can no longer catch the original type.
            if (ex.InnerException != null)
                throw new Exception(ex.Message, ex.InnerException);
            else
                throw new Exception(ex.Message);
        }

        public static void ThrowOtherException(Exception ex)
        {
            throw new System.ApplicationException("Wystąpił nieznany problem w galraRix. Szczegóły dostępne są w logu api.log.");
        }

        /// <summary>
        /// Accepts only paths that Wrap turns into a MountedLocalPath. A valid local path of
        /// another kind makes the as-cast yield null and is rejected with the same
        /// ArgumentException as a malformed one.
        /// </summary>
        public static MountedLocalPath ToMountedLocalPath(string localPath, string argName, ILogger logger)
        {
            MountedLocalPath mountedLocalPath;
            try
            {
                mountedLocalPath = IBardLocalPath.Wrap(localPath, logger) as MountedLocalPath;
            }
            catch (Exception)
            {
                throw new ArgumentException($"{localPath} nie jest prawidłową ścieżką lokalną.");
            }
            
            if (mountedLocalPath==null)
            {
                throw new ArgumentException($"{localPath} nie jest prawidłową ścieżką lokalną.");
            }

            return mountedLocalPath;
        }

        public static void TranslateExceptions(Action a)
        {
            try
            {
                a();
            }
            catch (Exception ex)
            {
                // TranslateException throws in every branch, so the exception that leaves this
                // catch is the mapped one.
                ConversionHelper.TranslateException(ex);
                ConversionHelper.ThrowOtherException(ex);
            }
        }
    }
}
