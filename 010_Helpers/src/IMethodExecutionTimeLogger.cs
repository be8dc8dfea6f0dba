/*
 * Contract for running an async function while logging its execution time.
 */
using System;
using System.Threading.Tasks;

namespace Helpers
{
	public interface IMethodExecutionTimeLogger
	{
		Task<T> ExecuteWithLoggingAsync<T>(Func<Task<T>> fct, string methodName = "", string methodParamValues = "");
	}
}
