/*
 * Decrypts data stored as a series of length-prefixed blocks, handing each block to the base
 * stream as its own chunk. Each block is decrypted separately with a fresh decryptor that uses the
 * shared key and IV.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using MiddleLayer.Crypt;
using EncryptionStreams.Messages;

namespace EncryptionStreams.Decryption
{
	internal class DecryptingStream : ChunkedCryptoStream
	{
		public DecryptingStream(System.IO.Stream stream, SymmetricAlgorithm algorithm) : base(stream, algorithm, new TriggeringFunction())
		{
		}

		protected override System.IO.Stream CreateChunkStream()
		{
			var sizeHeaderBuffer = new byte[4];
			// Zero bytes at a block boundary means the input ended cleanly, so an empty chunk is
			// returned. A header that is cut short throws.
			var totalBytesReadForBlockHeader = innerStream.Read(sizeHeaderBuffer, 0, 4);

			if (totalBytesReadForBlockHeader == 0) return new MemoryStream(0);

			while (totalBytesReadForBlockHeader != 4)
			{
				var headerBytesRead = innerStream.Read(sizeHeaderBuffer, totalBytesReadForBlockHeader, 4 - totalBytesReadForBlockHeader);
				if (headerBytesRead == 0)
				{
					throw new Exception(MessageStrings.GetText29());
				}
				totalBytesReadForBlockHeader += headerBytesRead;
			}

			// The length is read in the machine's byte order, so header bytes 0x30, 0, 0, 0 on a
			// little-endian machine give a 48-byte block.
			var blockLength = BitConverter.ToInt32(sizeHeaderBuffer, 0);
			var blockBytes = new byte[blockLength];
			totalBytesReadForBlockHeader = 0;
			while (totalBytesReadForBlockHeader != blockLength)
			{
				var iterateTotalBytesRead = innerStream.Read(blockBytes, totalBytesReadForBlockHeader, blockLength - totalBytesReadForBlockHeader);
				if (iterateTotalBytesRead == 0)
				{
					break;
				}
				totalBytesReadForBlockHeader += iterateTotalBytesRead;
			}

			// A block shorter than its header promised throws the same error as a short header.
			if (totalBytesReadForBlockHeader != blockLength)
			{
				throw new Exception(MessageStrings.GetText29());
			}

			var memoryStreamContainingBlock = new MemoryStream(blockBytes);
			var cryptoStreamDecryption = algorithm.CreateDecryptor(key, iv);
			var returnStreamWithDecodedData = new CryptoStream(memoryStreamContainingBlock, cryptoStreamDecryption, CryptoStreamMode.Read);

			return returnStreamWithDecodedData;
		}
	}
}
