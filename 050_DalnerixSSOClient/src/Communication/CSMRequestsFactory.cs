using RestSharp;
using System;

namespace Dalnerix.SSO.Client.Communication
{
    /// <summary>
    /// Factory methods that creates RestSharp.IRestRequests for accessing Communication and Social Media API of SSO server.
    /// </summary>
    internal class CSMRequestsFactory : RequestsFactoryBase
    {
        /// <summary>
        /// Creates request for obtaining new RID from SSO Server.
        /// </summary>
        /// <returns></returns>
        public IRestRequest CreateRidRequest()
        {
            return CreateRequest("/authenticate/rid", RestSharp.Method.GET);
        }

        /// <summary>
        /// Creates request for obtaining user's profile.
        /// </summary>
        /// <param name="tgt">TGT ticket of the user.</param>
        /// <param name="rid">RID alias of the user.</param>
        /// <returns></returns>
        public IRestRequest CreateGetProfileRequest(string tgt, string rid)
        {
            // Passes tgt and rid as query parameters on every authenticated call.
            return CreateRequest("/profile/", RestSharp.Method.GET)
                .AddQueryParameter("tgt", tgt)
                .AddQueryParameter("rid", rid);
        }

        /// <summary>
        /// Creates request for executing GET /avatar/{ssoHash} operation.
        /// </summary>
        /// <param name="ssoHash">ssoHash of the user.</param>
        /// <param name="avatarSize">Requested avatar size.</param>
        /// <returns></returns>
        public IRestRequest CreateGetAvatarRequest(string ssoHash, int avatarSize)
        {
            return CreateRequest("/avatar/{ssoHash}/{size}/", RestSharp.Method.GET)
                .AddUrlSegment("ssoHash", ssoHash)
                .AddUrlSegment("size", avatarSize.ToString());
        }

        /// <summary>
        /// Sends If-Modified-Since in RFC 1123 format ("r") after converting to UTC. Without the
        /// conversion a local time would be labelled GMT.
        /// </summary>
        public IRestRequest CreateGetAvatarRequest(string userHash, int avatarSize, DateTime lastModified)
        {
            return CreateRequest("/avatar/{ssoHash}/{size}/", RestSharp.Method.GET)
                .AddUrlSegment("ssoHash", userHash)
                .AddUrlSegment("size", avatarSize.ToString())
                .AddHeader("If-Modified-Since", lastModified.ToUniversalTime().ToString("r"));
        }

        public IRestRequest CreatePostAvatarRequest(string tgt, string rid, byte[] avatar)
        {
            // Adds the multipart Content-Type header explicitly, and AlwaysMultipartFormData
            // forces a multipart body even when there is only one file.
            var request = CreateRequest("/avatar/", RestSharp.Method.POST)
                .AddQueryParameter("tgt", tgt)
                .AddQueryParameter("rid", rid)
                .AddHeader("Content-Type", "multipart/form-data");

            request.AlwaysMultipartFormData = true;
            request.AddFile("file", avatar, "avatar.jpeg", "multipart/form-data");

            return request;
        }

        public IRestRequest CreateDeleteAvatarRequest(string tgt, string rid)
        {
            return CreateRequest("/avatar/", RestSharp.Method.DELETE)
                .AddQueryParameter("tgt", tgt)
                .AddQueryParameter("rid", rid);
        }
    }
}
