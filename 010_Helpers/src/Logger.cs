/*
 * Obsolete wrappers: warnings go to the application-wide logger, and exceptions go to the user's
 * logger, or to the application-wide one when none is returned.
 */
using Helpers.Logging;
using System;

namespace Helpers
{
	[Obsolete]
	public static class Logger
	{
		[Obsolete]
		public static void Warn(string message)
		{
			IbardLogManager.ApplicationWideLogger.Warn("{message}", message);
		}

		[Obsolete]
		public static void WriteException(ILoggedUserContext loggedUserContext, Exception ex)
		{
			var logger = IbardLogManager.GetLoggerForUser(loggedUserContext) ?? IbardLogManager.ApplicationWideLogger;
			logger.Error(ex);
		}
	}
}
