/*
 * Routes background errors to handler delegates kept per error type. Handlers can be added,
 * removed or replaced for each type. A severity filter decides whether a handler runs, and a
 * default procedure covers types that have no handler.
 */
namespace JalraNia.HighLevelLogic.ErrorHandling
{
    interface IErrorHandler
    {
        ErrorProcedure<BackgroundError> DefaultProcedure { get; set; }
        ErrorProcedure<T> GetErrorHandler<T>() where T : BackgroundError;
        ErrorLevelFilter ErrorFilter { get; set; }
        void AddErrorHandler<T>(ErrorProcedure<T> newHandler) where T : BackgroundError;
        void RemoveErrorHandler<T>(ErrorProcedure<T> handler) where T : BackgroundError;
        void SetErrorHandler<T>(ErrorProcedure<T> handler) where T : BackgroundError;
        void HandleError<T>(T error) where T : BackgroundError;
    }
}
