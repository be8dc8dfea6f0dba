using System;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace ApiErp
{
    /// <summary>
    /// Binds the ERP API's HTTPS port to a local certificate through netsh (Windows' HTTP server
    /// configuration), making a self-signed localhost certificate in the machine store when none is there.
    /// </summary>
    static class CertificateManager
    {
        const string SubjectName = "CN=localhost";

        public static void RegisterSll(int port)
        {
            // A port that is already bound keeps its binding.
            if (CmdHelper.RunProces("netsh", $"http show sslcert ipport={IpPort(port)}").Contains(IpPort(port)))
                return;

            var certificate = FindOrCreateCertificate();
            CmdHelper.RunProces("netsh", $"http add sslcert ipport={IpPort(port)} certhash={certificate.Thumbprint} appid={{{galraRix.BrandingGuids.AppId}}}");
        }

        public static void UnregisterSll(int port)
        {
            CmdHelper.RunProces("netsh", $"http delete sslcert ipport={IpPort(port)}");
        }

        static string IpPort(int port) => $"0.0.0.0:{port}";

        static X509Certificate2 FindOrCreateCertificate()
        {
            using (var store = new X509Store(StoreName.My, StoreLocation.LocalMachine))
            {
                store.Open(OpenFlags.ReadWrite);
                var certificate = store.Certificates.Find(X509FindType.FindBySubjectDistinguishedName, SubjectName, false)
                    .OfType<X509Certificate2>()
                    .FirstOrDefault(c => c.HasPrivateKey && c.NotAfter > DateTime.Now);
                if (certificate != null)
                    return certificate;

                using (var key = RSA.Create(2048))
                {
                    var request = new CertificateRequest(SubjectName, key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                    var created = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(10));
                    // Exported and loaded again so the private key is kept in the machine's key store.
                    certificate = new X509Certificate2(created.Export(X509ContentType.Pfx), (string)null,
                        X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.PersistKeySet);
                }
                store.Add(certificate);
                return certificate;
            }
        }
    }
}
