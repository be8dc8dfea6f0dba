/*
 * Common validation for RestSharp responses: accepted responses pass silently, a 413 becomes
 * InvalidAvatarException, and every other failure goes to the subclass's ValidateContent.
 */
using System.Linq;
using System.Net;
using Dalnerix.SSO.Client.Exceptions.CSM;
using RestSharp;

namespace Dalnerix.SSO.Client.Communication
{
    internal abstract class ResponseValidatorBase : IResponseValidator
    {
        private readonly HttpStatusCode[] _validStatusCodes = { HttpStatusCode.OK, HttpStatusCode.NoContent, HttpStatusCode.NotModified };

        protected abstract void ValidateContent(IRestResponse response);

        private bool IsValid(IRestResponse response)
        {
            // A transport error fails validation even when the status is 200, 204 or 304.
            return response.ErrorException == null && _validStatusCodes.Contains(response.StatusCode);
        }

        public void Validate(IRestResponse response)
        {
            if (IsValid(response))
            {
                return;
            }
            // Checked before ValidateContent, so the subclass never sees a 413.
            if (response.StatusCode == HttpStatusCode.RequestEntityTooLarge)
            {
                throw new InvalidAvatarException("Avatar size is too big. Try a smaller one.");
            }

            ValidateContent(response);
        }
    }
}
