using System.Security.Cryptography;

namespace MSSqlServerBackup.FileCompression;

#pragma warning disable RCS1046
public interface IZipFileVerificationTools
{
    /// <summary>
    /// Creates the hash algorithm instance used for file verification.
    /// </summary>
    public HashAlgorithm CreateHashAlgorithmInstance();

    /// <summary>
    /// Converts a computed hash to the string form used in comparisons.
    /// </summary>
    public string HashToString(byte[] hashValue);
}
