/*
 * A callback that receives one error. Because it is contravariant, a handler written for a base
 * error type can stand in for one that expects a derived error.
 */
namespace JalraNia.HighLevelLogic.ErrorHandling
{
    delegate void ErrorProcedure<in T>(T error) where T : BackgroundError;
}
