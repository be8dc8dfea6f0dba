using RestSharp;

namespace Dalnerix.SSO.Client.Communication
{
    /// <summary>
    /// Maps un-successfull rest calls to expections
    /// </summary>
    internal interface IResponseValidator
    {
        /// <summary>
        /// Returns nothing, so a failed call can only be reported by throwing.
        /// </summary>
        void Validate(IRestResponse response);
    }
}
