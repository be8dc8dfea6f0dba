/*
 * Loads each stored certificate description into one X509Certificate2Collection so a single
 * request can present client certificates. Duplicates and load failures raise
 * CertificateConfigurationException from the constructor, and Dispose resets each loaded
 * certificate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using Dalnerix.SSO.Client.Exceptions.SSO;
using Dalnerix.SSO.Client.Properties;
using Common.Logging;

namespace Dalnerix.SSO.Client.Utils
{
    class X509CertificateKeeper : IDisposable
    {
        /// <summary>
        /// Writes under SSOClient's logger name.
        /// </summary>
        private static readonly ILog _clientLog = LogManager.GetLogger(typeof(SSOClient));

        public X509Certificate2Collection CertCollection { get; private set; }
        
        public X509CertificateKeeper(IEnumerable<CertDescription> rawCerts)
        {
            X509Certificate2Collection newCollection = new X509Certificate2Collection();
            try
            {
                foreach (var cert in rawCerts)
                {
                    // MachineKeySet keeps the private key in the machine key store instead of the
                    // user profile.
                    var newCert = new X509Certificate2(cert.CertContent, cert.Password, X509KeyStorageFlags.MachineKeySet);

                    // A certificate counts as a duplicate when either its serial number or its
                    // thumbprint matches one already in the collection.
                    if (newCollection.Cast<X509Certificate2>().Any(f => f.SerialNumber == newCert.SerialNumber ||
                                                                        f.Thumbprint == newCert.Thumbprint))
                    {
                        throw new CertificateConfigurationException(Resource.CertificateAlreadyAddedExceptionMessage);
                    }

                    newCollection.Add(newCert);
                }

                // Assigned only after every certificate has loaded, so a failed constructor leaves
                // no partial collection.
                CertCollection = newCollection;
            }
            catch (CryptographicException ex)
            {
                _clientLog.Error(ex);
                
                throw new CertificateConfigurationException(Resource.CertificatePasswordException);
            }
        }

        public void Dispose()
        {
            var itEnum = CertCollection.GetEnumerator();

            while (itEnum.MoveNext())
            {
                // Reset releases the resources held by each certificate; the collection itself is
                // kept.
                itEnum.Current.Reset();
            }
        }
    }
}
