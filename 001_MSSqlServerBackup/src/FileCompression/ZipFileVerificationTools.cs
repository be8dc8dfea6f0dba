/*
 * Supplies the hash used for zip verification: a fresh SHA-512 instance, plus a hex rendering of a
 * digest in which each byte becomes two lowercase digits, so a 64-byte SHA-512 digest gives 128
 * characters.
 */
using System.Security.Cryptography;
using System.Text;

namespace MSSqlServerBackup.FileCompression
{
    public class ZipFileVerificationTools : IZipFileVerificationTools
    {
        public HashAlgorithm CreateHashAlgorithmInstance()
        {
            var sha = SHA512.Create();
            sha.Initialize();
            return sha;
        }

        public string HashToString(byte[] hashValue)
        {
            StringBuilder stringBuilder = new StringBuilder(hashValue.Length);
            foreach(byte b in hashValue)
            {
                stringBuilder.Append(b.ToString("x2"));
            }
            return stringBuilder.ToString();
        }
    }
}
