/*
 * Read-only avatar value exposed to COM through IAvatar; the byte array and last-modified time are
 * set once in the constructor, and the array reference is kept as given.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Dalnerix.SSO.Client.Communication.Responses.CSM
{
    [ComVisible(true)]
    [Guid("E2F6EB72-0739-45A6-AC17-A50DA4AC0E24")]
    [Obfuscation(Exclude = true)]
    public class Avatar : IAvatar
    {
        public byte[] Data { get; private set; }

        public DateTime LastModified { get; private set; }

        public Avatar(byte[] data, DateTime lastModified)
        {
            Data = data;
            LastModified = lastModified;
        }
    }
}
