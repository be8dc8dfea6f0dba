/*
 * Helpers that turn bytes into hex text, copy a char array into a SecureString, and read a UTF-16
 * string from unmanaged memory up to a terminating null character.
 */
using Common.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;

namespace Dalnerix.SSO.Client.Utils
{
    internal static class StringUtils
    {
        private static readonly ILog _log = LogManager.GetLogger(typeof(StringUtils));

        public static string ByteArrayToString(byte[] buffer)
        {
            // Each byte is written in lower-case hex with no zero padding, so {0x0A, 0xFF} becomes
            // "aff".
            return buffer.Select(b => string.Format("{0:x}", b)).Aggregate(new StringBuilder(), (builder, current) => builder.Append(current)).ToString();
        }

        public static SecureString CreateSecureString(char[] buffeer)
        {
            SecureString result = new SecureString();

            // Chars are copied one at a time, and the source array is left as it is.
            foreach (var c in buffeer)
            {
                result.AppendChar(c);
            }

            return result;
        }

        /// <summary>
        /// Reads char array from native memory pointed by memoryPtr.
        /// Char array must be terminated with double \0 value.
        /// </summary>
        public static char[] ReadCharArray(int memoryPtr)
        {
            _log.DebugFormat("ReadCharArray {0}", memoryPtr);
            // The int address is widened to a pointer, so only addresses that fit in 32 bits can
            // be passed.
            IntPtr memPtr = new IntPtr(memoryPtr);

            List<byte> result = new List<byte>();

            int offset = 0;

            // Reads two bytes at a time, one UTF-16 code unit per step, so the bytes 0x41 0x00
            // 0x42 0x00 0x00 0x00 give "AB".
            while (true)
            {
                byte b1 = Marshal.ReadByte(memPtr, offset);
                byte b2 = Marshal.ReadByte(memPtr, offset + 1);

                // The loop stops only on a zero code unit at an even offset; a single zero byte
                // inside a character does not end it.
                if (b1 == 0 && b2 == 0)
                {
                    break;
                }
                
                result.Add(b1);
                result.Add(b2);

                offset += 2;
            }


            _log.DebugFormat("Read {0} bytes.", result.Count);
            // Encoding.Unicode is little-endian UTF-16, which matches the order of the byte pairs
            // collected above.
            return Encoding.Unicode.GetChars(result.ToArray());
        }
    }
}
