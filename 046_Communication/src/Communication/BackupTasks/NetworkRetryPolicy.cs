/*
 * Runs network calls under a Polly retry policy with exponential backoff capped at 30 seconds. A
 * failure is retried only when it is a backend communication error whose causes lead to a
 * WebException with a connection, TLS or name-resolution status. ExecuteAsync builds a new policy
 * on each call and runs the action under it. Every retry is logged as a warning; any other
 * exception, or the last failure, reaches the caller unchanged.
 */
using CoreStructure.Communication;
using NLog;
using Polly;
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace Communication.BackupTasks
{
  internal static class NetworkRetryPolicy
  {
    /// <summary>
    /// The action runs at most maxRetries + 1 times. Exceptions that fail
    /// IsSafeToRetryNetworkException are not handled and propagate on first throw.
    /// </summary>
    public static IAsyncPolicy Create(
      string operationName,
      ILogger logger,
      int maxRetries = 3,
      double initialDelaySeconds = 2.0)
    {
      return Policy
      .Handle<Exception>(IsSafeToRetryNetworkException)
        .WaitAndRetryAsync(
            maxRetries,
            attempt =>
            {
              // Polly numbers retries from 1. With the defaults the waits are 2, 4 and 8 seconds.
              var delay = CappedSeconds(initialDelaySeconds, attempt);
              return TimeSpan.FromSeconds(delay);
            },
            (ex, sleep, attempt, ctx) =>
            {
              // The null-conditional call lets a null logger skip logging without breaking the
              // retries.
              logger?.Warn("{message},{exception}",
                          $"Retrying {operationName} due to network error. " +
                          $"Attempt {attempt}/{maxRetries}. " +
                          $"Next retry in {sleep.TotalSeconds}s",
                          ex);
            });
    }

    public static async Task ExecuteAsync(
      Func<Task> action,
      string operationName,
      ILogger logger,
      int maxRetries = 3,
      double initialDelaySeconds = 2.0)
    {
      var retryPolicy = Create(
          operationName,
          logger,
          maxRetries,
          initialDelaySeconds);

      await retryPolicy.ExecuteAsync(action);
    }

    /// <summary>
    /// Generic form that returns the action's result; retry behaviour matches the non-generic
    /// overload.
    /// </summary>
    public static async Task<T> ExecuteAsync<T>(
    Func<Task<T>> action,
    string operationName,
    ILogger logger,
    int maxRetries = 3,
    double initialDelaySeconds = 2.0)
    {
      var retryPolicy = Create(operationName, logger, maxRetries, initialDelaySeconds);
      return await retryPolicy.ExecuteAsync<T>(action);
    }

    private static double CappedSeconds(double initialDelaySeconds, int attempt)
    {
      const double maxDelaySeconds = 30.0;
      // Doubles per attempt from the initial delay. With 2 seconds, attempt 5 gives 32, which the
      // next line caps at 30.
      var delay = initialDelaySeconds * Math.Pow(2, attempt - 1); // Exponential backoff
      return Math.Min(delay, maxDelaySeconds);
    }

    /// <summary>
    /// Własna metoda do oceny, czy dany wyjątek to <see cref="WebExceptionStatus"/>, który jest warty ponowienia.
    /// </summary>
    public static bool IsSafeToRetryNetworkException(Exception ex)
    {
      // Przykład: złapiemy WebException z odpowiednimi statusami 
      if (ex is BackendCommunicationException bce &&
          bce.InnerException is HttpRequestException httpEx &&
          httpEx.InnerException is WebException webEx)
      {
        // Only the five statuses below return true; any other status falls through to false.
        switch (webEx.Status)
        {
          case WebExceptionStatus.ConnectFailure:
          case WebExceptionStatus.TrustFailure:
          case WebExceptionStatus.SecureChannelFailure:
          // DNS/Resolution level
          case WebExceptionStatus.NameResolutionFailure:
          case WebExceptionStatus.ProxyNameResolutionFailure:

            return true;
        }
      }

      return false;
    }
  }
}
