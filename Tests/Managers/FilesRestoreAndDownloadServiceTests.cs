/*
 * Runs FilesDownloadService and FilesRestoreService against a local HttpListener that answers each
 * tree request with a fixed FileNode list, and against an IFileDownloader that writes "file <id>"
 * to each download path without any network. The constructor prepares a temporary target that
 * already holds docs/a.txt containing "old", starts the listener and its serving loop, and builds
 * both services on one PublicApiClient and one progress handler. The tests then read back the
 * conflicts and cancellations that this handler recorded. The download test takes a reported
 * conflict and sends its ids back as a resolution request. The restore tests cover skipping versus
 * replacing, a path that climbs out of the target, and cancellation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Communication;
using Communication.Communication;
using Communication.PublicApi;
using Communication.PublicApi.Responses;
using Communication.SpringApi.Responses;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.FileDownloader;
using CoreStructure.HighLevelLogic.RestoreFiles;
using CoreStructure.RestoreServices.Enums;
using CoreStructure.RestoreServices.RestoreState.Enums;
using HighLevel.Managers.FilesRestoreServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using Profiles.Interfaces;
using WebSocketCommunication.Messages.OutgoingMessages;
using Xunit;

namespace Tests.Managers
{
    /// <summary>
    /// Files are restored or downloaded from the backup into a folder; a file that is
    /// already there stops a download with a conflict, and the client's answer resumes it.
    /// </summary>
    public class FilesRestoreAndDownloadServiceTests : IDisposable
    {
        /// <summary>
        /// Keyed by the first id in a request's "fileIds", as ServeTrees reads it. Item 10 is a
        /// folder with two 7-byte files, and a.txt already exists in the target. Item 20 is a
        /// single root-level file. Item 30's only file has the path "../escape.txt", which joined
        /// to the target as is would resolve to the target's parent folder.
        /// </summary>
        private readonly Dictionary<long, FileNode[]> _trees = new Dictionary<long, FileNode[]>
        {
            [10] = new[]
            {
                new FileNode { FileId = 10, Name = "docs", Path = "docs", Folder = true },
                new FileNode { FileId = 11, Name = "a.txt", Path = "docs/a.txt", Size = 7 },
                new FileNode { FileId = 12, Name = "b.txt", Path = "docs/b.txt", Size = 7 }
            },
            [20] = new[] { new FileNode { FileId = 20, Name = "c.txt", Path = "c.txt", Size = 7 } },
            [30] = new[] { new FileNode { FileId = 31, Name = "escape.txt", Path = "../escape.txt", Size = 7 } }
        };

        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own empty folder,
        /// which Dispose deletes recursively.
        /// </summary>
        private readonly string _target = Path.Combine(Path.GetTempPath(), "files-download-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Closing it in Dispose makes the pending GetContextAsync throw, which is what ends the
        /// ServeTrees loop.
        /// </summary>
        private readonly HttpListener _storage = new HttpListener();
        /// <summary>
        /// Both services report to this one handler, so Conflicts and Cancelled collect what either
        /// of them reports.
        /// </summary>
        private readonly ProgressDouble _progress = new ProgressDouble();
        /// <summary>
        /// Only the restore service is given this downloader; the download service gets its own
        /// StoredFiles, so a Downloading hook set here affects restores alone.
        /// </summary>
        private readonly StoredFiles _files = new StoredFiles();
        private readonly FilesDownloadService _service;
        private readonly FilesRestoreService _restore;

        public FilesRestoreAndDownloadServiceTests()
        {
            // docs/a.txt with "old" is what file 11 of item 10 collides with; docs/b.txt and c.txt
            // are absent, so they can be written without a conflict.
            Directory.CreateDirectory(Path.Combine(_target, "docs"));
            File.WriteAllText(Path.Combine(_target, "docs", "a.txt"), "old");

            // The listener must be started first, because the API client's addressing is built
            // from the address it returns.
            var address = Addressing.Listen(_storage);
            // Not awaited: the loop keeps answering in the background until the listener is
            // closed.
            Task.Run(ServeTrees);

            var api = new PublicApiClient(new Addressing(address), new Session(), new Clients(), LogManager.CreateNullLogger());
            _service = new FilesDownloadService(new StoredFiles(), api, LogManager.CreateNullLogger(), _progress);
            _restore = new FilesRestoreService(_files, api, LogManager.CreateNullLogger(), _progress);
        }

        public void Dispose()
        {
            // The listener is closed before the folder is deleted, so no request is still being
            // served while the files go.
            _storage.Close();
            Directory.Delete(_target, true);
        }

        [Fact]
        public async Task AFileAlreadyThereStopsTheDownloadWithAConflict_AndTheAnswerReplacesItAndFinishesTheRest()
        {
            // With ReportConflictToClient, reaching the existing a.txt reports a conflict and ends
            // the call without an exception; the assertions below show what was left undone.
            await _service.DownloadFiles(new FilesDownloadRequest
            {
                FileIds = new List<long> { 10, 20 },
                Target = new Target { Path = _target },
                ConflictResolution = ConflictResolutionEnum.ReportConflictToClient
            }, Guid.NewGuid(), CancellationToken.None);

            // Exactly one conflict is expected. It names file 11 as the clash, file 12 as what
            // remains inside the same node, and item 20 as the remaining top-level node. Nothing
            // after the clash was written: a.txt still reads "old" and c.txt does not exist.
            var conflict = Assert.Single(_progress.Conflicts);
            Assert.Equal(11, conflict.ConflictedNode.ConflictedFileId);
            Assert.Equal(new long[] { 12 }, conflict.ConflictedNode.RemainingFilesIds);
            Assert.Equal(new long[] { 20 }, conflict.RemainingNodesFileIds);
            Assert.Equal("old", Read("docs", "a.txt"));
            Assert.False(File.Exists(Path.Combine(_target, "c.txt")));

            // The answer echoes the reported ids back. The inner Replace covers conflicted file 11
            // and the rest of its node. c.txt does not exist yet, so file 20 is written even
            // though the outer resolution is Skip.
            await _service.DownloadFiles(new FilesDownloadConflictResolutionRequest
            {
                Path = _target,
                RemainingNodesFileIds = conflict.RemainingNodesFileIds.ToList(),
                ConflictResolution = ConflictResolutionEnum.Skip,
                ConflictedNode = new ConflictedNodeResolution
                {
                    NodeId = conflict.ConflictedNode.ConflictedNodeId,
                    FileId = conflict.ConflictedNode.ConflictedFileId,
                    RemainingFilesIds = conflict.ConflictedNode.RemainingFilesIds.ToList(),
                    ConflictResolution = ConflictResolutionEnum.Replace
                }
            }, Guid.NewGuid(), CancellationToken.None);

            // All three files now hold the downloader's text: a.txt was overwritten, and b.txt and
            // c.txt were completed by the resumed call.
            Assert.Equal("file 11", Read("docs", "a.txt"));
            Assert.Equal("file 12", Read("docs", "b.txt"));
            Assert.Equal("file 20", Read("c.txt"));
        }

        [Fact]
        public async Task ARestoreKeepsTheFilesAlreadyThereUnlessAskedToReplace_AndWritesNothingOutsideTheTarget()
        {
            // Items 10 and 30 together: one collides with an existing file, the other points
            // outside the target.
            var request = new FilesRestoreRequest { FileIds = new List<long> { 10, 30 }, Target = new Target { Path = _target }, ConflictResolution = ConflictResolutionEnum.Skip };

            await _restore.RestoreFiles(request, Guid.NewGuid(), CancellationToken.None);

            // Skip keeps the existing a.txt while still writing the missing b.txt, and nothing
            // named escape.txt appears in the target's parent folder.
            Assert.Equal("old", Read("docs", "a.txt"));
            Assert.Equal("file 12", Read("docs", "b.txt"));
            Assert.False(File.Exists(Path.Combine(Path.GetDirectoryName(_target), "escape.txt")));

            // The same request object is reused with only the resolution changed, so the second
            // run differs from the first only in Replace.
            request.ConflictResolution = ConflictResolutionEnum.Replace;
            await _restore.RestoreFiles(request, Guid.NewGuid(), CancellationToken.None);
            Assert.Equal("file 11", Read("docs", "a.txt"));
        }

        [Fact]
        public async Task ARestoreCancelledDuringItsLastFile_IsReportedCancelled()
        {
            var cancel = new CancellationTokenSource();
            // The hook cancels the token and then throws inside GetFileAsync, before the file is
            // written. Cancellation therefore arrives while item 20, the only file, is being
            // fetched.
            _files.Downloading = () => { cancel.Cancel(); cancel.Token.ThrowIfCancellationRequested(); };

            // ThrowsAnyAsync also accepts types derived from OperationCanceledException, such as
            // TaskCanceledException.
            await Assert.ThrowsAnyAsync<OperationCanceledException>(() => _restore.RestoreFiles(new FilesRestoreRequest
            {
                FileIds = new List<long> { 20 }, Target = new Target { Path = _target }, ConflictResolution = ConflictResolutionEnum.Replace
            }, Guid.NewGuid(), cancel.Token));
            // The handler records the value passed to CancelledRestoringProcess; here it is the
            // cancelled item's id, 20.
            Assert.Equal(new long[] { 20 }, _progress.Cancelled);
        }

        /// <summary>
        /// Joins the target with the given parts, so Read("docs", "a.txt") reads
        /// &lt;target&gt;/docs/a.txt.
        /// </summary>
        private string Read(params string[] parts) => File.ReadAllText(Path.Combine(new[] { _target }.Concat(parts).ToArray()));

        /// <summary>The storage's tree of one backed-up item, as the public API returns it.</summary>
        private async Task ServeTrees()
        {
            // Serves one request at a time; the request path and method are ignored, and only the
            // JSON body decides the answer.
            while (_storage.IsListening)
            {
                HttpListenerContext context;
                // Any failure to get a context, including the one Dispose causes by closing the
                // listener, ends the loop quietly.
                try { context = await _storage.GetContextAsync(); }
                catch (Exception) { return; }
                using (var reader = new StreamReader(context.Request.InputStream))
                {
                    // Only the first element of "fileIds" is read, so every request is answered
                    // with the tree of one item.
                    var id = (long)JObject.Parse(reader.ReadToEnd())["fileIds"][0];
                    var body = System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new FilesTree { Files = _trees[id].ToList() }));
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    // Close sends the response and releases the request, which lets the client's
                    // call complete.
                    context.Response.Close();
                }
            }
        }

        /// <summary>
        /// Writes "file &lt;fileId&gt;" straight to downloadPath and returns that path. Downloading
        /// runs first, so a hook that throws stops the call before anything is written. The
        /// progress event's accessors are empty, so subscribers are never called.
        /// </summary>
        private class StoredFiles : IFileDownloader
        {
            public string Url { get; set; }
            public event PercentCompleteEventHandler ProgressComplete { add { } remove { } }
            public Action Downloading = () => { };

            public Task<string> GetFileAsync(long fileId, CancellationToken cancellationToken, string downloadPath, bool isEncrypted)
            {
                Downloading();
                File.WriteAllText(downloadPath, "file " + fileId);
                return Task.FromResult(downloadPath);
            }
        }

        /// <summary>
        /// Records only conflict reports and cancellations; every other progress call is accepted
        /// and ignored.
        /// </summary>
        private class ProgressDouble : IFilesRestoreProgressHandler
        {
            public readonly List<DownloadConflict> Conflicts = new List<DownloadConflict>();
            public readonly List<long> Cancelled = new List<long>();
            public Guid RestoreGuid { get; set; }
            public int ItemIndex { get; set; }
            public int ItemMax { get; set; }
            public long ItemId { get; set; }
            public int ActualActionIndex { get; set; }
            public void NewStep(ActionTypeEnum actionType) { }
            public void StartRestoringProcess(long totalSize) { }
            public void SetItemSizeAndName(long size, string name) { }
            public void AddNewAction(ActionTypeEnum actionType, long size, string fileName) { }
            public void SuccessfulCompletedStep(ActionTypeEnum actionType) { }
            public void ErrorCompletedStep(ActionTypeEnum actionType) { }
            public void SuccessfulCompletedRootItem() { }
            public void ErrorCompletedRootItem() { }
            public void CancelledRestoringProcess(long backupTaskId) => Cancelled.Add(backupTaskId);
            public void DownloadFileProgressChanged(object sender, ProgressCompleteEventArgs e) { }
            public void ReportConflict(DownloadConflict downloadConflict) => Conflicts.Add(downloadConflict);
            public void Dispose() { }
        }
    }

    /// <summary>The signed-in user's cloud addresses, all pointing at the test's loopback server.</summary>
    internal class Addressing : ILoggedServersAddressing
    {
        private readonly string _address;
        public Addressing(string address) => _address = address;

        /// <summary>Starts the listener on a free loopback port and returns its address.</summary>
        public static string Listen(HttpListener listener)
        {
            // Port 0 lets the system choose a free loopback port. The probe is stopped again so
            // that the HttpListener can bind the same port.
            var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var address = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
            probe.Stop();
            listener.Prefixes.Add(address);
            listener.Start();
            return address;
        }
        /// <summary>
        /// Every address name resolves to the same loopback listener.
        /// </summary>
        public string GetCurrentAddress(AddressName name) => _address;
        public void ConfigureLoggedAddresses(LoggedServiceAddresses addresses) { }
        public event EventHandler<AddressChangeEventArgs> AddressesChanged { add { } remove { } }
        public bool AddressesSet => true;
    }

    internal class Clients : System.Net.Http.IHttpClientFactory
    {
        /// <summary>
        /// Returns a new HttpClient for every name.
        /// </summary>
        public HttpClient CreateClient(string name) => new HttpClient();
    }

    /// <summary>
    /// Also used by the rsync session tests. It has a fixed session id and no region, and
    /// EncryptAlt returns its input unchanged. Each member that would need real credentials throws
    /// NotSupportedException.
    /// </summary>
    internal class Session : IUserSessionMaintainer
    {
        public string LocalSessionId => "session";
        public Guid? RegionId => null;
        public Task RenewLocalSession() => Task.FromResult(0);
        public event EventHandler<SessionChangeEventArgs> SessionChanged { add { } remove { } }
        public string EncryptAlt(string unencryptedAlt) => unencryptedAlt;
        public Task<LoginResult> Authorize(IAuthCredentials credentials) => throw new NotSupportedException();
        public Task<bool> VerifyAlt(string unencryptedAlt, string userHash) => throw new NotSupportedException();
        public Task Logout() => Task.FromResult(0);
        public Task<AboutResponse> About() => throw new NotSupportedException();
        public Task LoginHistory() => Task.FromResult(0);
        public Task<string> GetUserHash(IAuthCredentials credentials) => throw new NotSupportedException();
    }
}
