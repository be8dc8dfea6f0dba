namespace BackupManagement.SourceAccess
{
    /// <summary>
    /// The key and initialization vector of the stored source credentials, as the registration
    /// hands them in.
    /// </summary>
    public class CredentialStoreEncryptionConfiguration : ICredentialStoreEncryptionConfiguration
    {
        public CredentialStoreEncryptionConfiguration(byte[] iv, byte[] key)
        {
            IV = iv;
            Key = key;
        }

        public byte[] IV { get; }

        public byte[] Key { get; }
    }
}
