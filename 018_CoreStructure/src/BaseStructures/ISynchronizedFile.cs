/*
 * A synchronized element that also carries a hash sum and an encryption nonce.
 */
using GarraNia.Paths.LocalPaths;

namespace BaseStructures
{
    public interface ISynchronizedFile : ISynchronizedElement, IRemoteElement
    {
        string HashSum { get; }
        byte[] EncryptionNonce { get; }
    }
}
