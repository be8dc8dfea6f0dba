/*
 * Turns Public API responses into results or exceptions. Success bodies are read as T; 401 becomes
 * UnauthorizedException, 403 becomes EventsForbiddenException, and other failures become
 * UnexpectedErrorException.
 */
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Communication.Exceptions;
using Communication.PublicApi.Exceptions;

namespace Communication.PublicApi
{
    internal static class PublicApiResponseValidator
    {
        internal static async Task<T> Validate<T>(HttpResponseMessage response) where T : class
        {
            if (response.IsSuccessStatusCode)
                return await response.Content.ReadAsAsync<T>();

            switch (response.StatusCode)
            {
                case HttpStatusCode.Unauthorized:
                    throw new UnauthorizedException();
                case HttpStatusCode.NotFound:
                    // Only this generic overload maps 404 to null, so callers of typed reads must
                    // handle null; the void overload below has no 404 case and throws
                    // UnexpectedErrorException.
                    return await Task.FromResult<T>(null);
                case HttpStatusCode.Forbidden:
                    throw new EventsForbiddenException();
                default:
                    throw new UnexpectedErrorException();
            }
        }

        internal static void Validate(HttpResponseMessage response)
        {
            if (response.IsSuccessStatusCode)
                return;

            switch (response.StatusCode)
            {
                case HttpStatusCode.Unauthorized:
                    throw new UnauthorizedException();
                case HttpStatusCode.Forbidden:
                    throw new EventsForbiddenException();
                default:
                    throw new UnexpectedErrorException();
            }
        }
    }
}
