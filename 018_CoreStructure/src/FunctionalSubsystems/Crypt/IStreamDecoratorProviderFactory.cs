/*
 * Returns a stream decorator provider chosen either by encryption type or by a remote file
 * description.
 */
using CoreStructure.RemoteCommunication;

namespace CoreStructure.FunctionalSubsystems.Crypt
{
    public interface IStreamDecoratorProviderFactory
    {
        StreamDecoratorProvider GetProvider(EncryptionType type);
        StreamDecoratorProvider GetProvider(RemoteFileDescription description);
    }
}
