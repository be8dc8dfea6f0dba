/*
 * Exception that carries a CleanupReport, with a message listing the scope of each failure and an
 * AggregateException of the failures' exceptions as its inner exception.
 */
using System;
using System.Linq;

namespace HighLevel.CleanupServices
{
    public class TasksCleanupFailedException : Exception
    {
        public readonly CleanupReport Report;

        /// <summary>
        /// The static helpers run before the base constructor, so a null report throws
        /// ArgumentNullException; a scope appears once per failure, giving a message ending
        /// "DatabaseTasks, DatabaseTasks" for two database failures.
        /// </summary>
        public TasksCleanupFailedException(CleanupReport report) : base(BuildMessage(report), BuildInnerException(report))
        {
            Report = report;
        }

        private static string BuildMessage(CleanupReport report)
        {
            ThrowIfNull(report);
            return $"Backup tasks cleanup finished with failures: {string.Join(", ", report.Failures.Select(failure => failure.Scope))}";
        }

        private static Exception BuildInnerException(CleanupReport report)
        {
            ThrowIfNull(report);
            return new AggregateException(report.Failures.Select(failure => failure.Exception));
        }

        private static void ThrowIfNull(CleanupReport report)
        {
            if (report == null)
            {
                throw new ArgumentNullException(nameof(report));
            }
        }
    }
}
