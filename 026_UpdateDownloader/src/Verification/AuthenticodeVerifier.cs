/*
 * Decides whether an installer may run by requiring three checks in order: a pinned thumbprint is
 * configured, WinVerifyTrust accepts the file's embedded signature, and the certificate read from
 * the file has the pinned thumbprint. Each check logs and returns false on failure, and exceptions
 * become false, so the caller only ever gets a yes or a no. Both thumbprints are normalized the
 * same way before a case-insensitive comparison. WinVerifyTrust is called through P/Invoke with
 * structures copied into unmanaged memory and freed in a finally block.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using NLog;

namespace UpdateDownloader.Verification
{
    /// <summary>
    /// Authenticode signature verification combined with certificate pinning.
    /// </summary>
    public class AuthenticodeVerifier : IInstallerVerifier
    {
        private readonly string _expectedThumbprint;
        private readonly ILogger _logger;

        public AuthenticodeVerifier(string expectedThumbprint, ILogger logger)
        {
            // A null or blank thumbprint normalizes to null, which makes every later
            // IsTrustedAndPinned call return false.
            _expectedThumbprint = NormalizeThumbprint(expectedThumbprint);
            _logger = logger;
        }

        public bool IsTrustedAndPinned(string filePath)
        {
            // Pinning is mandatory: without a configured thumbprint we DO NOT execute the fixer (fail-closed).
            if (string.IsNullOrEmpty(_expectedThumbprint))
            {
                _logger.Error("{message}", "R11: certificate thumbprint not configured - refusing to run installer (fail-closed)");
                return false;
            }

            // Signature validity is checked before the pin, so a file that carries the pinned
            // certificate but fails verification is still rejected.
            if (!VerifyEmbeddedSignature(filePath))
            {
                _logger.Error("{message} {file}", "R11: Authenticode signature invalid or untrusted", filePath);
                return false;
            }

            if (!IsSignedByExpectedCertificate(filePath))
            {
                _logger.Error("{message} {file}", "R11: file is correctly signed but NOT by our certificate (thumbprint mismatch)", filePath);
                return false;
            }

            return true;
        }

        private bool IsSignedByExpectedCertificate(string filePath)
        {
            try
            {
                // For a signed executable this constructor loads the signer's certificate from the
                // embedded signature; an unsigned file throws and ends up as false.
                using (var cert = new X509Certificate2(filePath))
                {
                    // Thumbprint is the SHA-1 of the certificate as 40 hex characters.
                    var actual = NormalizeThumbprint(cert.Thumbprint);
                    var match = string.Equals(actual, _expectedThumbprint, StringComparison.OrdinalIgnoreCase);
                    if (!match)
                    {
                        _logger.Warn("{message} {expected} {actual}", "R11: certificate thumbprint mismatch", _expectedThumbprint, actual);
                    }
                    return match;
                }
            }
            catch (Exception ex)
            {
                _logger.Error("{message} {file} {exception}", "R11: failed to read certificate from file", filePath, ex);
                return false;
            }
        }

        /// <summary>
        /// Native Authenticode verification using WinVerifyTrust. Revocation checks are disabled (WTD_REVOKE_NONE).
        /// </summary>
        private bool VerifyEmbeddedSignature(string filePath)
        {
            IntPtr fileInfoPtr = IntPtr.Zero;
            IntPtr trustDataPtr = IntPtr.Zero;

            try
            {
                var fileInfo = new WINTRUST_FILE_INFO
                {
                    cbStruct = (uint)Marshal.SizeOf(typeof(WINTRUST_FILE_INFO)),
                    pcwszFilePath = filePath,
                    hFile = IntPtr.Zero,
                    pgKnownSubject = IntPtr.Zero
                };
                // The native side needs a stable pointer, so the struct is copied into HGlobal
                // memory; the path string is marshaled there as LPWStr and released by
                // DestroyStructure in the finally block.
                fileInfoPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WINTRUST_FILE_INFO)));
                Marshal.StructureToPtr(fileInfo, fileInfoPtr, false);

                // No UI is shown, pFile describes the target file, cbStruct carries the marshaled
                // size, and the state action requests verification.
                var trustData = new WINTRUST_DATA
                {
                    cbStruct = (uint)Marshal.SizeOf(typeof(WINTRUST_DATA)),
                    pPolicyCallbackData = IntPtr.Zero,
                    pSIPClientData = IntPtr.Zero,
                    dwUIChoice = WTD_UI_NONE,
                    fdwRevocationChecks = WTD_REVOKE_NONE,
                    dwUnionChoice = WTD_CHOICE_FILE,
                    pFile = fileInfoPtr,
                    dwStateAction = WTD_STATEACTION_VERIFY,
                    hWVTStateData = IntPtr.Zero,
                    pwszURLReference = IntPtr.Zero,
                    dwProvFlags = WTD_SAFER_FLAG,
                    dwUIContext = 0
                };
                trustDataPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WINTRUST_DATA)));
                Marshal.StructureToPtr(trustData, trustDataPtr, false);

                // INVALID_HANDLE_VALUE as the window means there is no interactive user; the V2
                // GUID selects the generic Authenticode policy; 0 means the signature is valid and
                // trusted.
                var verificationResult = WinVerifyTrust(
                    INVALID_HANDLE_VALUE,
                    WINTRUST_ACTION_GENERIC_VERIFY_V2,
                    trustDataPtr);

                // Only the first call's result decides the outcome; the second call, with the
                // CLOSE action written into the same block, has its return value ignored.
                trustData.dwStateAction = WTD_STATEACTION_CLOSE;
                Marshal.StructureToPtr(trustData, trustDataPtr, true);
                WinVerifyTrust(INVALID_HANDLE_VALUE, WINTRUST_ACTION_GENERIC_VERIFY_V2, trustDataPtr);

                if (verificationResult != 0)
                {
                    // A nonzero result is an HRESULT-style code, logged as 0x followed by eight
                    // hex digits.
                    _logger.Warn("{message} {file} {code}", "R11: WinVerifyTrust returned an error", filePath, "0x" + verificationResult.ToString("X8"));
                }

                return verificationResult == 0;
            }
            catch (Exception ex)
            {
                _logger.Error("{message} {file} {exception}", "R11: exception during WinVerifyTrust", filePath, ex);
                return false;
            }
            finally
            {
                // Pointers start at IntPtr.Zero, so only blocks that were allocated are released,
                // in reverse order of allocation.
                if (trustDataPtr != IntPtr.Zero)
                {
                    Marshal.DestroyStructure(trustDataPtr, typeof(WINTRUST_DATA));
                    Marshal.FreeHGlobal(trustDataPtr);
                }
                if (fileInfoPtr != IntPtr.Zero)
                {
                    Marshal.DestroyStructure(fileInfoPtr, typeof(WINTRUST_FILE_INFO));
                    Marshal.FreeHGlobal(fileInfoPtr);
                }
            }
        }

        /// <summary>
        /// Separators are stripped and the case unified, so "ab:cd 12" becomes "ABCD12"; null or
        /// blank input yields null.
        /// </summary>
        private static string NormalizeThumbprint(string thumbprint)
        {
            if (string.IsNullOrWhiteSpace(thumbprint))
                return null;

            // Remove spaces and colons (separators displayed by certmgr), unify the case to uppercase.
            return thumbprint.Replace(" ", "").Replace(":", "").Trim().ToUpperInvariant();
        }

        // --- WinVerifyTrust interop -------------------------------------------------

        private static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);
        /// <summary>
        /// This action identifier for the generic verify-v2 policy must match the value Windows
        /// defines.
        /// </summary>
        private static readonly Guid WINTRUST_ACTION_GENERIC_VERIFY_V2 = new Guid("00AAC56B-CD44-11d0-8CC2-00C04FC295EE");

        /// <summary>
        /// These values mirror the Windows SDK constants of the same names and are passed unchanged
        /// to native code.
        /// </summary>
        private const uint WTD_UI_NONE = 2;
        private const uint WTD_REVOKE_NONE = 0;
        private const uint WTD_CHOICE_FILE = 1;
        private const uint WTD_STATEACTION_VERIFY = 1;
        private const uint WTD_STATEACTION_CLOSE = 2;
        private const uint WTD_SAFER_FLAG = 0x100;

        /// <summary>
        /// LPStruct marshaling passes the Guid by pointer, as the native GUID* parameter expects;
        /// the HRESULT return is read as uint.
        /// </summary>
        [DllImport("wintrust.dll", CharSet = CharSet.Unicode, ExactSpelling = true)]
        private static extern uint WinVerifyTrust(IntPtr hwnd, [MarshalAs(UnmanagedType.LPStruct)] Guid pgActionID, IntPtr pWVTData);

        /// <summary>
        /// Sequential layout keeps field order and padding in line with the native
        /// WINTRUST_FILE_INFO, so the fields must not be reordered.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct WINTRUST_FILE_INFO
        {
            public uint cbStruct;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string pcwszFilePath;
            public IntPtr hFile;
            public IntPtr pgKnownSubject;
        }

        /// <summary>
        /// Must keep the native WINTRUST_DATA field order; dwUnionChoice tells the native side that
        /// pFile points to a WINTRUST_FILE_INFO.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct WINTRUST_DATA
        {
            public uint cbStruct;
            public IntPtr pPolicyCallbackData;
            public IntPtr pSIPClientData;
            public uint dwUIChoice;
            public uint fdwRevocationChecks;
            public uint dwUnionChoice;
            public IntPtr pFile;
            public uint dwStateAction;
            public IntPtr hWVTStateData;
            public IntPtr pwszURLReference;
            public uint dwProvFlags;
            public uint dwUIContext;
        }
    }
}
