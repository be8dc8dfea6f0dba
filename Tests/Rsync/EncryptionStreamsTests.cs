using System;
using System.IO;
using System.Security.Cryptography;
using CoreStructure.ApiContracts.ApiRequests.Settings;
using EncryptionStreams.Crypt;
using Xunit;

namespace Tests.Rsync
{
    public class EncryptionStreamsTests
    {
        class KeyProperties : ICryptingProperties
        {
            public KeyProperties(byte seed)
            {
                Key = new byte[32];
                IV = new byte[32];
                for (var i = 0; i < 32; i++) { Key[i] = (byte)(seed + i); IV[i] = (byte)(seed * 3 + i); }
            }
            public byte[] Key { get; }
            public byte[] IV { get; }
            public bool IsKeySet => true;
            public EncryptorConfigResponse GetEncryptor() => throw new NotSupportedException();
            public void SaveEncryptor(EncryptorConfig request) => throw new NotSupportedException();
            public void ImportEncryptor(string newPath, bool setAsDefault) => throw new NotSupportedException();
            public string CheckEncryptor() => throw new NotSupportedException();
            public void LoadKeyAndIV() { }
        }

        static byte[] Plain()
        {
            var data = new byte[300000];
            new Random(7).NextBytes(data);
            return data;
        }

        static byte[] ReadAll(Stream s)
        {
            var ms = new MemoryStream();
            var buffer = new byte[5000];
            int read;
            while ((read = s.Read(buffer, 0, buffer.Length)) > 0) ms.Write(buffer, 0, read);
            return ms.ToArray();
        }

        [Fact]
        public void ChunkedStream_EncryptsInSeveralChunks_AndDecryptsBack()
        {
            var plain = Plain();
            var provider = new AESRsyncCryptoDecoratorProvider("no key", new KeyProperties(1));

            var cipher = ReadAll(provider.DecorateUploadStream(new MemoryStream(plain)));

            var chunks = 0;
            for (var pos = 0; pos < cipher.Length; pos += 4 + BitConverter.ToInt32(cipher, pos)) chunks++;
            Assert.True(chunks >= 3, "chunks: " + chunks);
            Assert.Equal(cipher.Length, provider.EvaluateUploadStreamSize(new MemoryStream(plain)));
            Assert.Equal(plain, ReadAll(provider.DecorateDownloadStream(new MemoryStream(cipher))));
        }

        /// <summary>Hands out at most one byte a read, as a network stream may.</summary>
        class ShortReads : MemoryStream
        {
            public ShortReads(byte[] data) : base(data) { }
            public override int Read(byte[] buffer, int offset, int count) => base.Read(buffer, offset, Math.Min(count, 1));
        }

        [Fact]
        public void ChunkedStream_DecryptsBack_FromAStreamGivingShortReads()
        {
            var plain = Plain();
            var provider = new AESRsyncCryptoDecoratorProvider("no key", new KeyProperties(1));
            var cipher = ReadAll(provider.DecorateUploadStream(new MemoryStream(plain)));

            Assert.Equal(plain, ReadAll(provider.DecorateDownloadStream(new ShortReads(cipher))));
        }

        [Fact]
        public void ChunkedStream_WrongKeyOrCutDataFails()
        {
            var plain = Plain();
            var provider = new AESRsyncCryptoDecoratorProvider("no key", new KeyProperties(1));
            var cipher = ReadAll(provider.DecorateUploadStream(new MemoryStream(plain)));

            var wrong = new AESRsyncCryptoDecoratorProvider("no key", new KeyProperties(2));

            Assert.ThrowsAny<CryptographicException>(() => ReadAll(wrong.DecorateDownloadStream(new MemoryStream(cipher))));
            Assert.Throws<Exception>(() => ReadAll(provider.DecorateDownloadStream(new MemoryStream(cipher, 0, cipher.Length - 100))));
        }

        [Fact]
        public void CounterModeStream_DecryptsBack_AlsoFromAnOffset()
        {
            var plain = Plain();
            var nonce = new byte[12];
            new Random(3).NextBytes(nonce);
            var provider = new AesDecoratorProvider("no key", new KeyProperties(1), nonce);

            var cipher = ReadAll(provider.DecorateUploadStream(new MemoryStream(plain)));

            Assert.NotEqual(plain, cipher);
            Assert.Equal(plain, ReadAll(provider.DecorateDownloadStream(new MemoryStream(cipher))));
            var part = new byte[1000];
            Array.Copy(cipher, 70005, part, 0, part.Length);
            var expected = new byte[1000];
            Array.Copy(plain, 70005, expected, 0, expected.Length);
            Assert.Equal(expected, provider.DecryptAesCtrChunk(part, 70005));
        }
    }
}
