/*
 * Failure-level error raised when the database cannot find the synchronization root for an
 * element; it keeps the database exception and builds a Polish message from the element's path and
 * that exception's message.
 */
using JalvoMex.ErrorHandling.SynchronizationErrors;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.Exceptions;
using GarraNia.Paths;

namespace JalraNia.HighLevelLogic.ErrorHandling.SynchronizationErrors
{
    class RootNodeNotFoundError : BackgroundExceptionError
    {
        public RootNodeNotFoundError(ElementNotFoundException dbException, IBardLocalPath pathToElement)
            : base(ErrorLevelFilter.Failure, dbException, $"Nie mozna odnalezc korzenia synchronizacji dla elementu znajdujacego sie pod sciezka {pathToElement.FullPath}. Wyjatek z bazy danych: {dbException.Message}")
        {
        }
    }
}
