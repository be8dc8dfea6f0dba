using System;
using System.Runtime.InteropServices;
using Dalnerix.SSO.Client.Communication.Responses.CSM;
using Dalnerix.SSO.Client.Communication.Responses.SSO;

namespace Dalnerix.SSO.Client
{
    /// <summary>
    /// User Profile API
    /// </summary>
    [ComVisible(true)]
    [Guid(GUIDConstants.ICSMClientGuidStr)]
    public interface ICSMClient
    {
        /// <summary>
        /// Query System for Device Identifier
        /// </summary>
        /// <returns>Device Identifier</returns>
        string GetRid();

        /// <summary>
        /// Query Dalnerix System Manager for User Profile Data 
        /// </summary>
        /// <param name="sessionParameters">SSO Session Parameters obtained by User Authentication</param>
        /// <param name="rid">Device identifier. Obtained by GetRid method</param>
        /// <returns>User Profile Data.</returns>
        IProfile GetProfile(ISSOSessionParameters sessionParameters, string rid);

        /// <summary>
        /// Query System for Avatar 
        /// </summary>
        /// <param name="ssoUserHash"> User Hash attickube to SSO Authentication result. Used as query parameter</param>
        /// <param name="avatarSize">Size of avatar to obtain. possible values : 16, 32, 64, 128</param>
        /// <returns>User Avatar</returns>      
        IAvatar GetAvatar(string ssoUserHash, int avatarSize);

        /// <summary>
        /// Query System for Avatar
        /// </summary>
        /// <param name="ssoUserHash"> User Hash attickube to SSO Authentication result. Used as query parameter</param>
        /// <param name="avatarSize"> Size of avatar to obtain. Possible values : 16, 32 , 64, 128</param>
        /// <param name="lastModified"> DateTime of the last modification of the user's avatar </param>
        /// <returns>User Avatar.Null if no modification was detected after given date.</returns>
        IAvatar GetAvatar(string ssoUserHash, int avatarSize, DateTime lastModified);

        /// <summary>
        /// Query System for Avatar 
        /// </summary>
        /// <param name="sessionParameters">SSO Session Parameters obtained by User Authentication</param>
        /// <param name="avatarSize">Size of avatar to obtain. possible values : 16, 32, 64, 128</param>
        /// <returns>User Avatar</returns>      
        IAvatar GetAvatar(ISSOSessionParameters sessionParameters, int avatarSize);

        /// <summary>
        /// Query System for Avatar
        /// </summary>
        /// <param name="sessionParameters">SSO Session Parameters obtained by User Authentication</param>
        /// <param name="avatarSize"> Size of avatar to obtain. Possible values : 16, 32 , 64, 128</param>
        /// <param name="lastModified"> DateTime of the last modification of the user's avatar </param>
        /// <returns>User Avatar.Null if no modification was detected after given date.</returns>
        IAvatar GetAvatar(ISSOSessionParameters sessionParameters, int avatarSize, DateTime lastModified);

        /// <summary>
        /// Set User Avatar
        /// </summary>
        /// <param name="sessionParameters">SSO Session Parameters obtained by User Authentication</param>
        /// <param name="rid">Device identifier. Obtained by GetRid method</param>
        /// <param name="avatar">Avatar data - image (png,jpg,gif) with maximum size of 128kb</param>
        void SetAvatar(ISSOSessionParameters sessionParameters, string rid, byte[] avatar);

        /// <summary>
        /// Delete User Avatar
        /// </summary>
        /// <param name="sessionParameters">SSO Session Parameters obtained by User Authentication</param>
        /// <param name="rid">Device identifier. Obtained by GetRid method</param>
        void DeleteAvatar(ISSOSessionParameters sessionParameters, string rid);

        /// <summary>
        /// Queries latest error code
        /// </summary>
        /// <returns>Latest error code</returns>
        int GetLastErrorCode();

        /// <summary>
        /// Queries latest error message
        /// </summary>
        /// <returns>Latest error message</returns>
        string GetLastErrorMessage();
    }
}
