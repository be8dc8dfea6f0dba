/*
 * Byte-sized encryption kind: 0 for none, 1 for Aes256.
 */
namespace CoreStructure.FunctionalSubsystems.Crypt
{
    public enum EncryptionType : byte
    {
        NoEncryption = 0,
        Aes256 = 1,
    }
}
