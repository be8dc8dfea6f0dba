/*
 * COM-visible profile and avatar result contracts, each bound to a fixed GUID from GUIDConstants.
 */
using System.Runtime.InteropServices;

namespace Dalnerix.SSO.Client.Communication.Responses.CSM
{
    [ComVisible(true)]
    [Guid(GUIDConstants.IAvatarGuidStr)]
    public interface IAvatar
    {
        /// <summary>
        /// Raw image bytes; LastModified supports the GetAvatar overloads that return null when
        /// nothing changed since a given date.
        /// </summary>
        byte[] Data { get; }
        System.DateTime LastModified { get; }
    }

    [ComVisible(true)]
    [Guid(GUIDConstants.IProfileGuidStr)]
    public interface IProfile
    {
        Group Group { get; set; }

        User User { get; set; }

        Partner Partner { get; set; }

        [RestSharp.Deserializers.DeserializeAs(Name = "avatarUpdateTimestamp")]
        long AvatarUpdateTimestamp { get; set; }
    }
}
