// Stand-in for the product's cloud file transfer server, a server that commands other machines and is not
// rebuilt here. It listens on loopback over TLS, speaks the package protocol of 048_RSyncLib, keeps the files
// sent to it in memory and sends them back: a session id, adding a file or a database backup file, overwriting
// one (a delta upload against the stored version), the two-way update (delta download), a transfer group's
// start and end reports, and the closing OK. The rsync address of the servers addressing (AddressName.Rs) points at it.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using Helpers;
using RSyncLib;
using RSyncLib.Actions;
using RSyncLib.Checksums;
using RSyncLib.DataPackages;
using RSyncLib.DataPackages.InitTaskPackages;
using RSyncLib.DataPackages.InitTaskPackages.SynchronizationSatisfactionNeed;
using RSyncLib.DataPackages.InitTaskPackages.TransferProgress;
using RSyncLib.DataPackages.InitTaskPackages.UploadElementPackages.AddFilePackages;
using RSyncLib.DataPackages.InitTaskPackages.UploadElementPackages.OverwriteFilePackages;
using RSyncLib.Exceptions;

namespace Stubs.Rsync
{
    public class FileTransferServerStandIn : IDisposable
    {
        private const int BlockSize = 2048;
        private readonly TcpListener _listener;
        private readonly X509Certificate2 _certificate;
        private readonly Dictionary<long, byte[]> _files = new Dictionary<long, byte[]>();
        private long _lastFileId;

        public FileTransferServerStandIn(X509Certificate2 certificate)
        {
            _certificate = certificate;
            _listener = new TcpListener(IPAddress.Loopback, 0);
            _listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        /// <summary>
        /// The address in the "host:port" form that the servers addressing gives for AddressName.Rs.
        /// </summary>
        public string Address => "127.0.0.1:" + ((IPEndPoint)_listener.LocalEndpoint).Port;

        public byte[] StoredFile(long fileId)
        {
            lock (_files) return _files.TryGetValue(fileId, out var data) ? data : null;
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    var client = _listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            using (var ssl = new SslStream(client.GetStream()))
            {
                try
                {
                    ssl.AuthenticateAsServer(_certificate, false, SslProtocols.Tls12, false);
                    var stream = new PackageOrientedStream(ssl);
                    var version = new byte[2];
                    if (ssl.Read(version, 0, 2) < 2) return;
                    var authentication = new SessionAuthenticationDataPackage(stream.ReadPackage());
                    if (string.IsNullOrEmpty(authentication.SessionId))
                    {
                        stream.SendError(ErrorCodes.AuthenticationFailed, Guid.NewGuid());
                        return;
                    }
                    stream.SendOk();

                    while (true)
                    {
                        var package = stream.ReadPackage();
                        switch ((PackageTypes)package.PackageType)
                        {
                            case PackageTypes.OperationSuccessfulPackage:
                                return;
                            case PackageTypes.AddFilePackageV7:
                                var fileId = Interlocked.Increment(ref _lastFileId);
                                stream.SendPackage(new NumberValuePackage(fileId));
                                ReceiveFile(stream, fileId, new AddFilePackageV7(package).FileSize);
                                break;
                            case PackageTypes.AddDatabaseBackupFilePackageV2:
                            case PackageTypes.AddDatabaseBackupFilePackageV3:
                                var backupFileId = Interlocked.Increment(ref _lastFileId);
                                stream.SendPackage(new NumberValuePackage(backupFileId));
                                ReceiveFile(stream, backupFileId, new AddDatabaseBackupFilePackage(package, (PackageTypes)package.PackageType).FileSize);
                                break;
                            case PackageTypes.ProgressIntervalPackage:
                                // No periodic progress reports are asked for.
                                stream.SendOk();
                                stream.SendPackage(new ProgressIntervalPackage((int?)null));
                                break;
                            case PackageTypes.DbSSActPackageV4:
                            case PackageTypes.DbSSNFulfillmentPackage:
                                // A transfer group's start or end: its log comes in chunks closed by an OK, which is
                                // answered; the request is then answered and confirmed.
                                if (package.PackageType == (ushort)PackageTypes.DbSSNFulfillmentPackage && new DbSSNFulfillmentPackage(package).LogSize > 0)
                                {
                                    while (stream.ReadPackage().PackageType != (ushort)PackageTypes.OperationSuccessfulPackage) { }
                                    stream.SendOk();
                                }
                                stream.SendOk();
                                stream.SendOk();
                                break;
                            case PackageTypes.OverwriteFilePackageV6:
                            case PackageTypes.OverwriteFilePackageV7:
                                OverwriteFilePackage overwrite = package.PackageType == (ushort)PackageTypes.OverwriteFilePackageV6
                                    ? new OverwriteFilePackageV6(package) : new OverwriteFilePackageV7(package);
                                ReceiveFile(stream, overwrite.FileId, overwrite.FileSize);
                                break;
                            case PackageTypes.UpdatePackage:
                                SendFile(stream, new UpdatePackage(package).FileId);
                                break;
                            default:
                                stream.SendError(ErrorCodes.ProtocolViolation, Guid.NewGuid());
                                break;
                        }
                    }
                }
                catch (IOException) { }
                catch (AuthenticationException) { }
                catch (RSyncProtocolException) { }
            }
        }

        /// <summary>
        /// The checksums of the stored version's whole blocks are offered (none for a new file); the
        /// client copies the blocks that match and sends the rest, and the hash it sends last must
        /// match the data received.
        /// </summary>
        private void ReceiveFile(PackageOrientedStream stream, long fileId, long fileSize)
        {
            var old = StoredFile(fileId) ?? new byte[0];
            var data = new MemoryStream();
            if (fileSize > 0)
            {
                stream.SendPackage(new NumberValuePackage(0));
                stream.SendOk();
                stream.SendPackage(new NumberValuePackage(BlockSize));
                var checksums = new List<HashData>();
                using (var strong = new StrongHash())
                    for (var block = 0; block < old.Length / BlockSize; block++)
                        checksums.Add(new HashData(block, WeakHash.ComputeHash(old, block * BlockSize, BlockSize), strong.ComputeHash(old, block * BlockSize, BlockSize)));
                stream.SendPackage(new NumberValuePackage(checksums.Count));
                for (var sent = 0; sent < checksums.Count; sent += 1000)
                    stream.SendPackage(new ChecksumsListPackage(checksums.GetRange(sent, Math.Min(1000, checksums.Count - sent))));
                while (true)
                {
                    var package = stream.ReadPackage();
                    if (package.PackageType == (ushort)PackageTypes.CopyFileChunkPackage)
                    {
                        var copy = new CopyFileChunkPackage(package);
                        data.Write(old, (int)(copy.FirstBlockIndex * BlockSize), (int)((copy.LastBlockIndex + 1 - copy.FirstBlockIndex) * BlockSize));
                        stream.SendOk();
                    }
                    else if (package.PackageType == (ushort)PackageTypes.WriteFileChunkPackage)
                    {
                        var chunk = new WriteFileChunkPackage(package).Data;
                        data.Write(chunk, 0, chunk.Length);
                    }
                    else if (package.PackageType == (ushort)PackageTypes.DeflatedWriteFileChunkPackage)
                    {
                        using (var inflate = new DeflateStream(new MemoryStream(new DeflatedWriteFileChunkPackage(package).Data), CompressionMode.Decompress))
                            inflate.CopyTo(data);
                    }
                    else if (package.PackageType == (ushort)PackageTypes.CancelUploadPackage)
                    {
                        return;
                    }
                    else
                    {
                        var hash = new FileHashPackage(package).FileHash;
                        using (var md5 = MD5.Create())
                        {
                            if (!string.Equals(hash, MathUtils.ConvertHashTable(md5.ComputeHash(data.ToArray())), StringComparison.OrdinalIgnoreCase))
                            {
                                stream.SendError(ErrorCodes.FileHashInconsistent, Guid.NewGuid());
                                return;
                            }
                        }
                        break;
                    }
                }
            }
            lock (_files) _files[fileId] = data.ToArray();
            stream.SendOk();
        }

        /// <summary>
        /// The revision is the file id; the delta is sent by 048's own sender against the checksums of
        /// the client's local copy.
        /// </summary>
        private void SendFile(PackageOrientedStream stream, long fileId)
        {
            var data = StoredFile(fileId);
            if (data == null)
            {
                stream.SendError(ErrorCodes.FileNotFound, Guid.NewGuid());
                return;
            }
            stream.SendPackage(new NumberValuePackage(fileId));
            stream.SendPackage(new NumberValuePackage(data.Length));
            var sender = new RSyncSender();
            var sent = sender.BeginSend(new MemoryStream(data), stream, null, null);
            sent.AsyncWaitHandle.WaitOne();
            sender.EndSend(sent);
            stream.SendOk();
        }

        public void Dispose()
        {
            _listener.Stop();
        }
    }
}
