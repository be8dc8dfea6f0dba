/*
 * Awaits a given async function, logs at Debug level how long it took along with the method name
 * and parameter text supplied, then returns its result.
 */
using NLog;
using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace Helpers
{
	public class MethodExecutionTimeLogger : IMethodExecutionTimeLogger
	{
		private readonly ILogger _logger;
		public MethodExecutionTimeLogger(ILogger logger)
        {
			_logger = logger;
        }

		public async Task<T> ExecuteWithLoggingAsync<T>(Func<Task<T>> fct, string methodName = "", string methodParamValues = "")
		{
			Stopwatch sw = Stopwatch.StartNew();
			// If the function throws, the exception passes to the caller and no time is logged.
			T result = await fct();
			sw.Stop();

			_logger.Debug("{message} {executionTime} {methodName} {methodParameters}", "Method execution time async", sw.Elapsed, methodName, methodParamValues);
			return result;
		}
	}
}
