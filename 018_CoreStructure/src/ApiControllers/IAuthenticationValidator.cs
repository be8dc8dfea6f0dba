/*
 * Internal contract that checks an auth model, passed as a readonly reference, or fails.
 */
using ApiControllers.Requests;

namespace ApiControllers
{
    interface IAuthenticationValidator
    {
        void ValidateOrFail(in AuthAPIModel model);
    }
}
