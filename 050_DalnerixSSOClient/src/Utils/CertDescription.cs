/*
 * Pairs raw certificate bytes with a SecureString password so X509CertificateKeeper can load them
 * later.
 */
using System.Security;

namespace Dalnerix.SSO.Client.Utils
{
    class CertDescription
    {
        public byte[] CertContent { get; private set; }
        public SecureString Password { get; private set; }

        public CertDescription(byte[] certContent, SecureString password)
        {
            CertContent = certContent;
            Password = password;
        }
    }
}
