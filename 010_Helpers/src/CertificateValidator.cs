/*
 * Decides whether a remote TLS certificate is accepted, as a callback with the
 * RemoteCertificateValidationCallback signature. No policy errors means accept. Chain errors are
 * logged and passed to the chain-status check, and every other error combination rejects.
 */
using Helpers.Logging;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace Helpers
{
	public static class CertificateValidator
	{
		public static bool Validate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
		{
			if (sslPolicyErrors == SslPolicyErrors.None)
			{
				return true;
			}
			else if ((sslPolicyErrors & SslPolicyErrors.RemoteCertificateChainErrors) != 0)
			{
				IbardLogManager.ApplicationWideLogger.Info("Certificate validation error" + sslPolicyErrors.ToString());
				return ValidateChainCertificate(certificate, chain);
			}
			else if (sslPolicyErrors == SslPolicyErrors.RemoteCertificateNameMismatch)
			{
				return false;
			}
			else
			{
				return false;
			}
		}

		private static bool ValidateChainCertificate(X509Certificate certificate, X509Chain chain)
		{
			if (chain != null && chain.ChainStatus != null)
			{
				// Statuses are checked in order, and the first status that is not NoError rejects
				// the certificate. An empty status array accepts it.
				foreach (X509ChainStatus status in chain.ChainStatus)
				{
					if ((certificate.Subject == certificate.Issuer) && (status.Status == X509ChainStatusFlags.UntrustedRoot))
					{
						return false;
					}
					else if (status.Status == X509ChainStatusFlags.NotTimeValid)
					{
						return false;
					}
					else if(status.Status != X509ChainStatusFlags.NoError)
					{
						return false;
					}
				}
			}

			return true;
		}
	}
}
