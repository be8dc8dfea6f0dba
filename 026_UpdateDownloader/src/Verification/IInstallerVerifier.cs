/*
 * Declares a boolean check on the installer file at a path.
 */
using System.Security.Cryptography;

namespace UpdateDownloader.Verification;

public interface IInstallerVerifier
{
    bool IsTrustedAndPinned(string filePath);
}
