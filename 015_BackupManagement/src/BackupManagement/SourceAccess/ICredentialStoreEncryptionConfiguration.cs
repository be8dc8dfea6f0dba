/*
 * Supplies the IV and key bytes for credential store encryption.
 */
namespace BackupManagement.SourceAccess
{
    public interface ICredentialStoreEncryptionConfiguration
    {
        byte[] IV { get; }
        byte[] Key { get; }
    }
}
