using System;
using System.IO;
using RSyncLib;
using RSyncLib.DataPackages;
using RSyncLib.DataPackages.InitTaskPackages;
using RSyncLib.Exceptions;
using Xunit;

namespace Tests.Rsync
{
    public class PackagesTests
    {
        [Fact]
        public void AddFilePackage_RoundTripsThroughPackageStream()
        {
            var wire = new MemoryStream();
            var modified = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Utc);
            new PackageOrientedStream(wire).SendPackage(new AddFilePackageV7(42, "zażółć.txt", 12345, modified, 3, "text/plain", 1, CompressionType.Deflect, true));
            wire.Position = 0;

            var read = new AddFilePackageV7(new PackageOrientedStream(wire).ReadPackage());

            Assert.Equal(42, read.ParentId);
            Assert.Equal("zażółć.txt", read.FileName);
            Assert.Equal(12345, read.FileSize);
            Assert.Equal(modified, read.LastLocalModificationDate);
            Assert.Equal(3, read.Attributes);
            Assert.Equal("text/plain", read.ContentType);
            Assert.Equal(1, read.EncryptionType);
            Assert.True(read.Index);
            Assert.Equal(wire.Length, wire.Position);
        }

        [Fact]
        public void AlterFilePrivilegesV2_CarriesTheRecursiveFlagItWasBuiltWith()
        {
            var wire = new MemoryStream();
            new PackageOrientedStream(wire).SendPackage(new AlterFilePrivilegesPackageV2(42, "staff", true, false, true, false, true));
            wire.Position = 0;

            var read = new AlterFilePrivilegesPackageV2(new PackageOrientedStream(wire).ReadPackage());

            Assert.Equal("staff", read.GroupName);
            Assert.True(read.Recursive);
        }

        [Fact]
        public void ReadingPackages_RejectsBadInput()
        {
            var wire = new MemoryStream();
            var stream = new PackageOrientedStream(wire);
            var errorId = Guid.NewGuid();
            stream.SendError(ErrorCodes.QuotaExceeded, errorId);
            stream.SendPackage(new AddFilePackageV7(1, "a", 1, DateTime.UtcNow, 0, "", 0, CompressionType.Uncompressed, false));
            wire.Position = 0;

            var error = Assert.Throws<ErrorPackageRecievedException>(() => new AddFilePackageV7(stream.ReadPackage()));
            Assert.Equal(ErrorCodes.QuotaExceeded, error.RecievedPackage.ErrorCode);
            Assert.Equal(errorId, error.RecievedPackage.ErrorId);
            Assert.Throws<WrongPackageTypeException>(() => new AddFilePackageV6(stream.ReadPackage()));

            var header = new byte[6];
            BitConverter.GetBytes((ushort)PackageTypes.PingPackage).CopyTo(header, 0);
            BitConverter.GetBytes((uint)RawPackage.MAX_PACKAGE_SIZE + 1).CopyTo(header, 2);
            Assert.Throws<MalformedDataRecievedException>(() => new RawPackage(new MemoryStream(header)));
            BitConverter.GetBytes(10u).CopyTo(header, 2);
            Assert.Throws<StreamEndedUnexpectedlyException>(() => new RawPackage(new MemoryStream(header)));
        }
    }
}
