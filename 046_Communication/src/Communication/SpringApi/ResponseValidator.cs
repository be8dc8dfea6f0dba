/*
 * Turns HTTP responses into typed results or exceptions. On a success status the body is read as
 * the expected type. Otherwise HandleError reads the body as SpringApiBaseResponse and throws an
 * exception chosen from the error's type and specific type. Every path through HandleError throws,
 * so the null returns after it are not reached.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Communication.Exceptions;
using Communication.SpringApi.Responses;

namespace Communication.SpringApi
{
	internal static class ResponseValidator
	{
		/// <summary>
		/// Reads the body as the SpringApiResponse envelope, so callers take the payload from its
		/// Params property.
		/// </summary>
		internal static async Task<SpringApiResponse<T>> Validate<T>(HttpResponseMessage response)
		{
			if (response.IsSuccessStatusCode)
			{
				return await response.Content.ReadAsAsync<SpringApiResponse<T>>();
			}

			await HandleError(response);
			return null;
		}

		/// <summary>
		/// Unlike Validate&lt;T&gt;, reads the success body directly as T with no envelope; the
		/// class constraint is what lets the fallback return null.
		/// </summary>
		internal static async Task<T> ValidateResponse<T>(HttpResponseMessage response) where T : class
		{
			if (response.IsSuccessStatusCode)
			{
				return await response.Content.ReadAsAsync<T>();
			}

			await HandleError(response);
			return null;
		}

		/// <summary>
		/// For calls with no payload: on a success status the body is never read.
		/// </summary>
		internal static async Task Validate(HttpResponseMessage response)
		{
			if (!response.IsSuccessStatusCode)
			{
				await HandleError(response);
			}
		}

		private static async Task HandleError(HttpResponseMessage response)
		{
			// The error body is expected to carry an error object. If it has none, the type is null
			// and the switch falls through to the default case.
			var springApiResponse = await response.Content.ReadAsAsync<SpringApiBaseResponse>();

			switch (springApiResponse?.Error?.Type)
			{
				case "badRequest":
					// Error is non-null here because the switch value matched, and its
					// SpecificType is passed to the exception.
					throw new ParameterNotFoundException(springApiResponse.Error.SpecificType);
				case "authenticationFailed":
					// HandleAuthorizationFailed throws in every case, so the break is never
					// reached.
					HandleAuthorizationFailed(springApiResponse);
					break;
				default:
					throw new UnexpectedErrorException();
			}
		}

		private static void HandleAuthorizationFailed(SpringApiBaseResponse error)
		{
			// Each known specific type gets its own exception, constructed with the same string.
			// For example, accountExpired throws AccountExpiredException; an unknown value throws
			// UnexpectedErrorException.
			switch (error.Error.SpecificType)
			{
				case "noAccountAvailable":
					throw new AccountNotFoundException("noAccountAvailable");
				case "userInactive":
					throw new UserNotActiveException("userInactive");
				case "accountSuspended":
					throw new AccountSuspendedException("accountSuspended");
				case "accountExpired":
					throw new AccountExpiredException("accountExpired");
				case "userAccountBlocked":
					throw new UserSubscriptionBlockedException("userAccountBlocked");
				default:
					throw new UnexpectedErrorException();
			}
		}
	}
}
