using System.Runtime.InteropServices;

namespace Dalnerix.SSO.Client.Communication.Responses.SSO
{
    /// <summary>
    /// Authentication report that contains TGT, User Hash and required user target url redirections
    /// </summary>
    [ComVisible(true)]
    [Guid(GUIDConstants.ISSOSessionParametersGuidStr)]
    public interface ISSOSessionParameters
    {
        /// <summary>
        /// User secured ticket TGT. Used as an alternative path of device access when AIS proxy is off.
        /// </summary>
        string Tgt { get; }

        /// <summary>
        /// User Hash to be used in encrypted GET request parameters.
        /// </summary>
        string UserHash { get; }

        /// <summary>
        /// Device ID (RID) returned by Authentication process. May be used during further system operations
        /// </summary>
        string Rid { get; }

        /// <summary>
        /// Declared again so COM callers can call ToString through this interface.
        /// </summary>
        string ToString();
    }
}
