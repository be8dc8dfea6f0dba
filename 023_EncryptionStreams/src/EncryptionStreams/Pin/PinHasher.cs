using System;
using System.Security.Cryptography;
using System.Text;

namespace EncryptionStreams.Pin {
    /// <summary>
    /// Returns the Base64 form of a 32-byte PBKDF2 result. The same pin and salt always give the
    /// same string, which the comparison in PinService relies on.
    /// </summary>
    public static class PinHasher {
        /// <summary>
        /// Hashes PIN code.
        /// </summary>
        /// <remarks>PIN code is hashed by means of PKCS#5</remarks>
        /// <param name="pin">PIN code</param>
        /// <param name="salt">Salt generated from user id and hashed SSOToken by Profiles.</param>
        /// <returns>Hased PIN</returns>
        public static string HashPin(string pin, string salt) {
            var saltAsBytes = StringToByteArray(salt);

            var hashedPin = RFC2898HashPin(pin, saltAsBytes, Iterations);

            return ByteArrayToString(hashedPin);
        }

        // Size is 256 bit
        private const int HASH_BYTE_SIZE = 32;

        /// <summary>
        /// Changing this or HASH_BYTE_SIZE changes every hash, so stored PINs would no longer
        /// verify.
        /// </summary>
        private const int Iterations = 10000;

        private static byte[] StringToByteArray(String str) {
           // The salt string is used as its UTF-8 bytes, not decoded.
           return Encoding.UTF8.GetBytes(str);
        }

        private static byte[] RFC2898HashPin(string pin, byte[] salt, int iterations) {
            using (var Rfc2898Db = new Rfc2898DeriveBytes(pin, salt, iterations)) {
                return Rfc2898Db.GetBytes(HASH_BYTE_SIZE);
            }
        }

        private static string ByteArrayToString(byte[] bytes) {
            return Convert.ToBase64String(bytes);
        }
    }
}
