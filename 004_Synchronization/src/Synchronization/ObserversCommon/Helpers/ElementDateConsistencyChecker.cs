/*
 * Decides whether a synchronized element's local file no longer matches its recorded data. The
 * cheap check compares the stored modification date with the file's last write time and ignores
 * milliseconds. The hard check opens the file through the source connection and hashes its
 * contents. If the root is encrypted, it first wraps the stream with the upload decorator built
 * from the element's nonce. It then compares the resulting hash with the stored hash sum.
 */
using Helpers;
using System;
using System.IO;
using Synchronization.ObserversCommon.Interfaces;
using BaseStructures;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.Crypt;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using Synchronization.ObserversCommon.Enums;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using CoreStructure.RemoteCommunication;
using CoreStructure.TransferTasksManagement;

namespace Synchronization.ObserversCommon.Helpers
{
    public static class ElementDateConsistencyChecker
    {
        /// <summary>
        /// Sub-second differences are ignored. For example, 10:00:00.100 against 10:00:00.900
        /// counts as equal, so the method returns false.
        /// </summary>
        public static bool ElementIsOutOfDate(ISynchronizedElement elementData, IFSInfo localElementInfo)
        {
            return !elementData.ModificationDate.AreDatesEqualIgnoringMiliseconds(localElementInfo.LastWriteTime);
        }

        /// <summary>
        /// Gives a three-way result: Consistent, Incosistent, or Inconclusive when an IOException
        /// occurs. Every other exception propagates to the caller.
        /// </summary>
        public static HashSumConsistency ElementIsOutOfDateHard(IObservedRoot synchronizationRoot, ISynchronizedFile elementData, ISourceConnection sourceConnection, ITransferToken token, IStreamDecoratorProviderFactory cryptingDecorator, out string hashsum, ITransferGroup transferGroup = null)
        {
            hashsum = null;

            try
            {
                WorkingCopyHandle workingCopy = sourceConnection.GetFileStream(elementData.LocalPath, VssUsageMode.IfNeeded, Guid.NewGuid(), transferGroup, token);

                // The using block disposes the file stream on every return path inside it,
                // including the early return for a missing nonce.
                using (var originStream = workingCopy.FileStream)
                {
                    Stream actualStream = originStream;
                    
                    // Encryption is stored as an integer flag, and only the value 1 selects the
                    // decorated stream.
                    if (synchronizationRoot.RootNode.Encrypted == 1)
                    {
                        // Without a nonce the decorated stream cannot be built, so the element is
                        // reported as inconsistent rather than inconclusive.
                        if (elementData.EncryptionNonce == null)
                            return HashSumConsistency.Incosistent;

                        RemoteFileDescription description = new RemoteFileDescription(EncryptionType.Aes256, false, false, elementData.EncryptionNonce);
                        StreamDecoratorProvider provider = cryptingDecorator.GetProvider(description);
                        actualStream = provider.DecorateUploadStream(actualStream);
                    }

                    string hashSum = FileUtils.CalculateHashSum(actualStream);
                    // The hash is computed over the decorated stream when the root is encrypted,
                    // and over the raw file bytes otherwise.
                    return hashSum == elementData.HashSum ? HashSumConsistency.Consistent : HashSumConsistency.Incosistent;
                }
            }
            catch (IOException)
            {
                // I/O failures while opening or reading give no verdict either way.
                return HashSumConsistency.Inconclusive;
            }
        }
    }
}
