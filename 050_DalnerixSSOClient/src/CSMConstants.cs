/*
 * Lists the avatar sizes accepted by the size-checking GetAvatar overload.
 */
using System.Collections.Generic;

namespace Dalnerix.SSO.Client
{
    internal static class CSMConstants
    {
        public static readonly List<int> AvatarSizes = new List<int>{38, 48, 96, 256};
    }
}
