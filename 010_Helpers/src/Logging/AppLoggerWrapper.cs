namespace Helpers.Logging
{
    using System;

    /// <summary>
    /// Static shortcuts to the application-wide logger; ApplicationWideLogger must be set before
    /// any call or it throws.
    /// </summary>
    public static class AppLoggerWrapper
    {
        public static void Info(string message)
        {
            // The message is passed as a structured property instead of a format string, so braces
            // in it are never parsed.
            CymevelLogManager.ApplicationWideLogger.Info("{message}", message);
        }

        public static void Warn(string message)
        {
            CymevelLogManager.ApplicationWideLogger.Warn("{message}", message);
        }

        public static void Warn(string message, Exception ex)
        {
            CymevelLogManager.ApplicationWideLogger.Warn(ex, "{message}", message);
        }

        public static void Error(string message)
        {
            CymevelLogManager.ApplicationWideLogger.Error("{message}", message);
        }

        public static void Error(string message, Exception ex)
        {
            CymevelLogManager.ApplicationWideLogger.Error(ex, "{message}", message);
        }
    }
}
