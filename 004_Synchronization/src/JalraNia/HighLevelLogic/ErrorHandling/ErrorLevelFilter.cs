/*
 * Severity levels spaced by ten, so a plain numeric comparison ranks them from least to most
 * severe.
 */
namespace JalraNia.HighLevelLogic.ErrorHandling
{
    enum ErrorLevelFilter
    {
        Information = 10,
        Failure = 20,
        Crash = 30
    }
}
