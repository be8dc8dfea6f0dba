using System.Runtime.InteropServices;

namespace Dalnerix.SSO.Client.Communication.Responses.SSO
{
    /// <summary>
    /// Authentication report that contains TGT, User Hash and required user target url redirections.
    /// </summary>
    [ComVisible(true)]
    [Guid(GUIDConstants.IAuthResponseGuidStr)]
    public interface IAuthResult
    {
        /// <summary>
        /// Only getters are exposed, so COM callers can read the result but never change it.
        /// </summary>
        ISSOSessionParameters SessionParameters { get; }

        string AutologonToken { get; }

        /// <summary>
        /// Declared again so ToString is reachable through the COM interface.
        /// </summary>
        string ToString();
    }
}
