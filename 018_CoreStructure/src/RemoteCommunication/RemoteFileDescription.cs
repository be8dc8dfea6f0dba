/*
 * Describes how a remote file is stored: its encryption type, whether packages are compressed, an
 * index flag and an optional encryption nonce. The enum and nonce constructors set exactly what
 * they are given, while the bool constructor picks the encryption type itself and creates a nonce.
 * IsEncrypted treats every encryption type other than NoEncryption as encrypted.
 */
using CoreStructure.FunctionalSubsystems.Crypt;
using System;
using System.Security.Cryptography;

namespace CoreStructure.RemoteCommunication
{
    public class RemoteFileDescription : ICloneable
    {
        public EncryptionType Encryption { get; set; }
        public bool CompressPackages { get; set; }
        public bool Index { get; set; }

        public byte[] EncryptionNonce { get; set; }

        public RemoteFileDescription(EncryptionType encryption, bool compressPackages, bool index)
        {
	        Encryption = encryption;
	        CompressPackages = compressPackages;
	        Index = index;
        }

        public RemoteFileDescription(EncryptionType encryption, bool compressPackages, bool index, byte[] nonce)
        {
            Encryption = encryption;
            CompressPackages = compressPackages;
            Index = index;
            EncryptionNonce = nonce;
        }
        
        /// <summary>
        /// Maps true to Aes256 with a fresh random 12-byte nonce, and false to NoEncryption with
        /// EncryptionNonce left null.
        /// </summary>
        public RemoteFileDescription(bool encryption, bool compressPackages, bool index)
			: this(encryption ? EncryptionType.Aes256 : EncryptionType.NoEncryption, compressPackages, index)
        {
            if (encryption)
	            EncryptionNonce = GenerateNonce();
        }

        public bool IsEncrypted => Encryption != EncryptionType.NoEncryption;
        
        /// <summary>
        /// Copies the settings into a new description, but passes the same nonce array reference,
        /// so both objects share that array.
        /// </summary>
        public object Clone()
        {
            return new RemoteFileDescription(Encryption, CompressPackages, Index, EncryptionNonce);
        }

        /// <summary>
        /// Fills a new 12-byte array from the platform cryptographic random generator, disposing
        /// the generator afterwards.
        /// </summary>
        private byte[] GenerateNonce()
        {
             byte[] byteArray = new byte[12];

                using (RandomNumberGenerator rnd = RandomNumberGenerator.Create())
                {
                    rnd.GetBytes(byteArray);
                }

            return byteArray;
        }
    }
}
