/*
 * Helpers for random salts, salted SHA-512 credential hashes and layered hybrid encryption with a
 * certificate collection. Encrypt wraps the data once per certificate in collection order, and
 * each layer holds an RSA-wrapped symmetric key, its IV and the ciphertext. Decrypt peels the
 * layers off in reverse order, so both calls must see the same certificates in the same order.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace Dalnerix.SSO.Client.Utils
{
    internal static class CryptoUtils
    {
        /// <summary>
        /// Fills the buffer from the cryptographic random number generator; by default the salt is
        /// 20 bytes.
        /// </summary>
        public static byte[] GenerateSalt(int length = 20)
        {
            byte[] salt = new byte[length];

            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(salt);
            }

            return salt;
        }

        public static byte[] GenerateCredentials(char[] userLogin, char[] userPassword, byte[] rawSalt)
        {
            var encoder = new UTF8Encoding();

            byte[] buffer = encoder.GetBytes(userLogin);
            var password = encoder.GetBytes(userPassword);

            // The hash covers the salt, then the password, then the login, in that order; changing
            // the order or the text encoding changes every derived value.
            HashAlgorithm algorithm = SHA512.Create();

            algorithm.TransformBlock(
                rawSalt,
                0,
                rawSalt.Length,
                rawSalt,
                0
            );

            algorithm.TransformBlock(
                password,
                0,
                password.Length,
                password,
                0
            );

            algorithm.TransformFinalBlock(
                buffer,
                0,
                buffer.Length
            );

            // The result is always 64 bytes, the SHA-512 digest size.
            return algorithm.Hash;
        }

        public static byte[] Encrypt(byte[] input, X509Certificate2Collection collection)
        {
            var buffer = input;

            foreach (X509Certificate2 cert in collection)
            {
                var rsa = cert.GetRSAPrivateKey();

                // A fresh default symmetric algorithm is created for each layer and generates its
                // own random key and IV.
                SymmetricAlgorithm algorithm = SymmetricAlgorithm.Create();

                var encryptedMessage = algorithm.CreateEncryptor().TransformFinalBlock(
                    buffer,
                    0,
                    buffer.Length
                );

                // The symmetric key is wrapped with RSA PKCS#1 v1.5 key exchange using the
                // certificate's RSA key.
                var encryptedKey = new RSAPKCS1KeyExchangeFormatter(rsa).CreateKeyExchange(algorithm.Key);

                // Join encrypted value
                var joinedEncryptedOutput = new byte[encryptedKey.Length + algorithm.IV.Length + encryptedMessage.Length];

                // The layout is [wrapped key][IV][ciphertext]; Decrypt depends on exactly these
                // offsets.
                Buffer.BlockCopy(encryptedKey, 0, joinedEncryptedOutput, 0, encryptedKey.Length);
                Buffer.BlockCopy(algorithm.IV, 0, joinedEncryptedOutput, encryptedKey.Length, algorithm.IV.Length);
                Buffer.BlockCopy(encryptedMessage, 0, joinedEncryptedOutput, encryptedKey.Length + algorithm.IV.Length, encryptedMessage.Length);

                // The next certificate encrypts this whole joined block, so each layer makes the
                // output larger.
                buffer = joinedEncryptedOutput;
            }

            return buffer;
        }

        public static byte[] Decrypt(byte[] input, X509Certificate2Collection collection)
        {
            var buffer = input;

            // Going in reverse removes the outermost layer first, which was added by the last
            // certificate in Encrypt.
            foreach (X509Certificate2 cert in collection.Cast<X509Certificate2>().Reverse())
            {
                var rsa = cert.GetRSAPrivateKey();

                SymmetricAlgorithm algorithm = SymmetricAlgorithm.Create();

                // Split encrypted value
                var encryptedKey = new byte[rsa.KeySize >> 3];
                // The wrapped key is as long as the RSA key size in bytes, so with a 2048-bit key
                // the first 256 bytes are the wrapped key.
                Buffer.BlockCopy(buffer, 0, encryptedKey, 0, encryptedKey.Length);
                var key = new RSAPKCS1KeyExchangeDeformatter(rsa).DecryptKeyExchange(encryptedKey);

                // This new algorithm instance is used only for its IV length, which must match the
                // algorithm that Encrypt used.
                var IV = new byte[algorithm.IV.Length];
                Buffer.BlockCopy(buffer, encryptedKey.Length, IV, 0, IV.Length);

                // Decrypts everything after the key and IV, and the result becomes the input for
                // the next, inner layer.
                var encryptedMessage = algorithm.CreateDecryptor(key, IV).TransformFinalBlock(
                    buffer,
                    encryptedKey.Length + IV.Length,
                    buffer.Length - (encryptedKey.Length + IV.Length)
                );

                buffer = encryptedMessage;
            }

            return buffer;
        }
    }
}
