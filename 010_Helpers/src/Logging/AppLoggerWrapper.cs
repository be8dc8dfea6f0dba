/*
 * Static shortcuts to the application-wide logger. Each passes the text as one structured message
 * property and, in the two-argument forms, the exception as well. ApplicationWideLogger must have
 * been set with IbardLogManager.SetApplicationWideLogger before any call, or the call fails on
 * null.
 */
namespace Helpers.Logging
{
    using System;

    public static class AppLoggerWrapper
    {
        public static void Info(string message)
        {
            IbardLogManager.ApplicationWideLogger.Info("{message}", message);
        }

        public static void Warn(string message)
        {
            IbardLogManager.ApplicationWideLogger.Warn("{message}", message);
        }

        public static void Warn(string message, Exception ex)
        {
            IbardLogManager.ApplicationWideLogger.Warn(ex, "{message}", message);
        }

        public static void Error(string message)
        {
            IbardLogManager.ApplicationWideLogger.Error("{message}", message);
        }

        public static void Error(string message, Exception ex)
        {
            IbardLogManager.ApplicationWideLogger.Error(ex, "{message}", message);
        }
    }
}
