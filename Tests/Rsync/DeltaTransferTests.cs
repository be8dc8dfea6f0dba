using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using RSyncLib;
using RSyncLib.Actions;
using Xunit;

namespace Tests.Rsync
{
    public class DeltaTransferTests
    {
        [Fact]
        public void ChangedFile_SentAgainstTheOldVersion_IsRebuiltOnTheReceivingSide()
        {
            var random = new Random(11);
            var old = new byte[200000];
            random.NextBytes(old);
            var changed = new byte[old.Length + 5000];
            Array.Copy(old, changed, 90000);
            for (var i = 90000; i < 95000; i++) changed[i] = (byte)random.Next(256);
            Array.Copy(old, 90000, changed, 95000, old.Length - 90000);

            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            using (var client = new TcpClient())
            {
                client.Connect(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
                using (var server = listener.AcceptTcpClient())
                {
                    listener.Stop();
                    var target = new MemoryStream();
                    var receiver = new RSyncReceiver();
                    var received = receiver.BeginReceive(target, new MemoryStream(old), new PackageOrientedStream(server.GetStream()), null, null);
                    var sender = new RSyncSender();
                    var sent = sender.BeginSend(new MemoryStream(changed), new PackageOrientedStream(client.GetStream()), null, null);

                    Assert.True(sent.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(30)));
                    Assert.True(received.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(30)));
                    receiver.EndReceive(received);
                    var md5 = sender.EndSend(sent);

                    Assert.Equal(changed, target.ToArray());
                    using (var hash = MD5.Create()) Assert.Equal(hash.ComputeHash(changed), md5);
                }
            }
        }
    }
}
