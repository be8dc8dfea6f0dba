/*
 * Hybrid encryption with a certificate's RSA key, plus token and hash helpers. Encrypt creates a
 * fresh symmetric key and IV and encrypts the data with them. It wraps the key with RSA PKCS#1 and
 * returns base64 of the wrapped key, the IV and the ciphertext joined together. Decrypt expects
 * that same layout as raw bytes, so Encrypt's output must be base64-decoded first. Both sides call
 * SymmetricAlgorithm.Create(), so they must resolve to the same default algorithm.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace Helpers
{
	public static class CryptoUtils
	{
		public static string Encrypt(byte[] input, X509Certificate2 cert)
		{
			var msg = input;

			RSACryptoServiceProvider key = (RSACryptoServiceProvider)cert.PrivateKey;

			SymmetricAlgorithm alg = SymmetricAlgorithm.Create();
			ICryptoTransform encryptor = alg.CreateEncryptor();
			// CreateEncryptor uses the instance's Key and IV, and these are the same values
			// wrapped and written into the output below.
			byte[] result = encryptor.TransformFinalBlock(msg, 0, msg.Length);

			RSAPKCS1KeyExchangeFormatter rsaFormatter = new RSAPKCS1KeyExchangeFormatter(key);
			byte[] exchange = rsaFormatter.CreateKeyExchange(alg.Key);
			// Example layout with a 2048-bit RSA key: the first 256 bytes are the wrapped key,
			// then the IV, then the ciphertext.
			var newResult = new byte[exchange.Length + alg.IV.Length + result.Length];
			Buffer.BlockCopy(exchange, 0, newResult, 0, exchange.Length);
			Buffer.BlockCopy(alg.IV, 0, newResult, exchange.Length, alg.IV.Length);
			Buffer.BlockCopy(result, 0, newResult, exchange.Length + alg.IV.Length, result.Length);
			msg = newResult;

			return Convert.ToBase64String(msg);
		}

		public static string Decrypt(byte[] input, X509Certificate2 cert)
		{
			byte[] msg = input;

			RSACryptoServiceProvider key = (RSACryptoServiceProvider)cert.PrivateKey;
			SymmetricAlgorithm alg = SymmetricAlgorithm.Create();
			// KeySize is in bits, and shifting right by 3 divides by 8, so a 2048-bit key gives
			// 256 bytes, the length of the wrapped key that Encrypt writes.
			byte[] encKey = new byte[key.KeySize >> 3];

			Buffer.BlockCopy(msg, 0, encKey, 0, encKey.Length);

			RSAPKCS1KeyExchangeDeformatter keyDeformatter = new RSAPKCS1KeyExchangeDeformatter(key);
			byte[] deKey = keyDeformatter.DecryptKeyExchange(encKey);

			// Only the IV length is taken from this new instance; the decryptor gets the recovered
			// key and IV instead.
			byte[] newIV = new byte[alg.IV.Length];
			Buffer.BlockCopy(msg, encKey.Length, newIV, 0, newIV.Length);

			ICryptoTransform decryptor = alg.CreateDecryptor(deKey, newIV);
			byte[] result = decryptor.TransformFinalBlock(msg, encKey.Length + newIV.Length, msg.Length - (encKey.Length + newIV.Length));
			msg = result;

			return System.Text.Encoding.UTF8.GetString(msg);
		}

		/// <summary>
		/// Base64 of a new GUID's 16 bytes, which is always 24 characters ending in ==.
		/// </summary>
		public static string GenerateToken()
		{
			return Convert.ToBase64String(Guid.NewGuid().ToByteArray());
		}

		/// <summary>
		/// Computes the SHA256 hash of a given string and returns it as a base64-encoded string.
		/// </summary>
		public static string ComputeSha256(string input)
		{
			using (HashAlgorithm hashAlgorithm = new SHA256CryptoServiceProvider())
			{
				// UTF-8 encoding keeps characters outside ASCII distinct, so different inputs
				// give different bytes to hash.
				byte[] hashedBytes = hashAlgorithm.ComputeHash(Encoding.UTF8.GetBytes(input));
				// A SHA-256 digest is 32 bytes, so the result is 44 base64 characters.
				return Convert.ToBase64String(hashedBytes);
			}
		}
	}
}
