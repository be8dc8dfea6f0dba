    /*
     * Exposes a remote FTP directory tree through ISourceConnection using FtpWebRequest, answering
     * status, timestamp, size and listing queries and opening download streams. Detailed LIST
     * output in Unix or Windows style is parsed into FTPRawInfo rows and cached per parent
     * directory in _cache, guarded by one lock that the cache-reading methods take. Status lookups
     * list a parent only when the child isn't cached yet; Delete and the listing methods re-read
     * the server. Most public operations run through TranslateException, which turns WebException
     * and other failures into SourceAccessException types carrying the path.
     */
    using System;
    using System.Collections;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Net;
    using System.Security.Cryptography.X509Certificates;
    using System.Text;
    using System.Threading;
    using BackupManagement.SourceAccess.Exceptions;
    using BackupManagement.SourceAccess.Exceptions.Common;
    using BackupManagement.SourceAccess.Exceptions.FTP;
    using CoreStructure.FunctionalSubsystems;
    using CoreStructure.FunctionalSubsystems.CredentialsStore;
    using CoreStructure.TransferTasksManagement;
    using Helpers;
    using GarraNia.Paths;
    using GarraNia.Paths.LocalPaths;
    using NLog;

    namespace BackupManagement.SourceAccess.FTPConnection
    {
        public class FTPSourceConnection : ISourceConnection, IDisposable
        {
            /// <summary>
            /// First characters of a Unix LIST line marking a directory or a symbolic link; the
            /// arrow separates a link's name from its target.
            /// </summary>
            private const char UnixDirectoryIndicator = 'd';
            private const char UnixLinkIndicator = 'l';
            private const string UnixSymbolicLinkDirector = "->";
            /// <summary>
            /// Windows-style listings put this token where a file's size would be when the row is a
            /// directory.
            /// </summary>
            private const string WindowsDirectoryIndicator = "<DIR>";
            private const char UnixFileIndicator = '-';
            /// <summary>
            /// Unix listings may include these rows for the directory itself and its parent;
            /// ParseUnixLine drops them.
            /// </summary>
            private const string SelfDirectory = ".";
            private const string ParentDirectory = "..";

            /// <summary>
            /// Null when no credentials were supplied; requests are then sent without setting
            /// Credentials.
            /// </summary>
            private readonly OrdinaryCredentials _credentials;
            private readonly IBardLocalPath _localPath;
            private readonly ILoggedUserContext _userContext;
            /// <summary>
            /// Port fixed for the whole connection; when set, it overrides the port carried by each
            /// path in PrepareUri.
            /// </summary>
            private long? _port;
            private readonly ILogger _logger;
            /// <summary>
            /// One lock guards _cache. C# locks are reentrant, so the nested locks taken by
            /// GetStatus, RefreshCacheFor and RefreshCache on the same thread don't deadlock.
            /// </summary>
            private readonly object _cacheLock = new object();
            /// <summary>
            /// Maps a directory path to its last parsed listing, keyed by entry name; only
            /// RefreshCache writes it and Dispose clears it.
            /// </summary>
            private readonly Dictionary<IBardLocalPath, IDictionary<string, FTPRawInfo>> _cache = new Dictionary<IBardLocalPath, IDictionary<string, FTPRawInfo>>();

            public FTPSourceConnection(ILoggedUserContext userContext, IBardLocalPath localPath, Credentials credentials, long? port, ILogger logger)
            {
                // An explicit cast: credentials of another Credentials subtype throw
                // InvalidCastException here, while null passes through as null.
                _credentials = (OrdinaryCredentials) credentials;
                _localPath = localPath;
                _userContext = userContext;
                _port = port;
                _logger = logger;
            }

            /// <summary>
            /// Resolves a path to its listing row, with no network call except the fallback below.
            /// The root has no row. A direct child of the root is reported as a directory with the
            /// current time and length 0, because the root is never listed. Any other path is
            /// looked up in its parent's cached listing.
            /// </summary>
            private FTPRawInfo GetFromCache(IBardLocalPath localPath)
            {
                if (localPath == localPath.GetRoot()) return null;
                else if (localPath.GetParent() == localPath.GetRoot()) return new FTPRawInfo(localPath.GetFileName(), true, DateTime.Now, 0);
                lock (_cacheLock)
                {
                    if (_cache.ContainsKey(localPath.GetParent()) && _cache[localPath.GetParent()].ContainsKey(localPath.GetFileName()))
                        return _cache[localPath.GetParent()][localPath.GetFileName()];
                }
                // When the path is the connection's own base path and no cached listing holds it,
                // a successful name-only LIST proves it is a directory; its timestamp is then
                // DateTime.MinValue.
                if (localPath == _localPath && DirectoryExistsAlternative(localPath))
                {
                    return new FTPRawInfo(localPath.GetFileName(), true, DateTime.MinValue, 0);
                }

                return null;
            }

            /// <summary>
            /// Probes a directory with a name-only LIST and reads just the first line. An empty
            /// directory still yields true, because the value ReadLine returns isn't checked. A
            /// WebException, such as a 550 reply, means false; other exceptions propagate.
            /// </summary>
            private bool DirectoryExistsAlternative(IBardLocalPath localPath)
            {
                try
                {
                    return ProcessFtpRequestSafe(localPath, WebRequestMethods.Ftp.ListDirectory,
                        (ftpPath, request) =>
                        {
                            var streamReader = new StreamReader(request.GetResponseStream());
                            streamReader.ReadLine();
                            return true;
                        });
                }
                catch (WebException)
                {
                    return false;
                }
            }

            /// <summary>
            /// Only the cache is consulted after the refresh, so an entry created on the server
            /// after its parent was listed stays NotExisting until a forced refresh.
            /// </summary>
            private LocalElementStatus GetStatusInternal(IBardLocalPath localPath)
            {
                RefreshCacheFor(localPath, false);
                var fromCache = GetFromCache(localPath);

                if (fromCache == null)
                {
                    return LocalElementStatus.NotExisting;
                }
                else if (fromCache.IsDirectory)
                {
                    return LocalElementStatus.LocalDirectory;
                }
                else return LocalElementStatus.LocalFile;
            }


            /// <summary>
            /// Maps a failure to a SourceAccessException for the path. A connect failure or closed
            /// connection becomes SourceConnectionLostException. An FTP 550 reply becomes
            /// FileNotFoundException, a 530 reply AuthorizationException, and any other FTP error
            /// reply FTPProtocolException with the server's status text. Anything else, including a
            /// protocol error without an FtpWebResponse, is wrapped generically.
            /// </summary>
            private SourceAccessException TranslateException(IBardLocalPath localPath, Exception e)
            {
                if (e is WebException)
                {
                    var webException = (WebException) e;
                    if ((webException.Status == WebExceptionStatus.ConnectFailure) || (webException.Status == WebExceptionStatus.ConnectionClosed))
                    {
                        return new SourceConnectionLostException(localPath, e);
                    }
                    else if (webException.Status == WebExceptionStatus.ProtocolError)
                    {
                        if (webException.Response is FtpWebResponse)
                        {
                            FtpWebResponse ftpWebResponse = (FtpWebResponse) webException.Response;
                            if (ftpWebResponse.StatusCode == FtpStatusCode.ActionNotTakenFileUnavailable)
                            {
                                return new Exceptions.Common.FileNotFoundException(localPath, e);
                            }
                            else if (ftpWebResponse.StatusCode == FtpStatusCode.NotLoggedIn)
                            {
                                return new AuthorizationException(localPath);
                            }
                            else
                                return new FTPProtocolException(localPath, ftpWebResponse.StatusDescription, e);
                        }
                    }
                }
                else if (e is SourceAccessException)
                {
                    // An exception already translated by an inner call is wrapped again as a plain
                    // SourceAccessException with the same message, so its subclass is lost. For
                    // example, a FileNotFoundException from GetLastWriteTime inside GetInfo
                    // reaches GetInfo's outer handler as the base type.
                    return new SourceAccessException((SourceAccessException) e);
                }

                return new SourceAccessException(localPath, e);
            }


            /// <summary>
            /// Runs func and throws the translated form of any exception it raises in place of the
            /// original.
            /// </summary>
            private T TranslateException<T>(IBardLocalPath localPath, Func<T> func)
            {
                try{
                    return func();
                }
                catch (Exception e)
                {
                    throw TranslateException(localPath, e);
                }
            }


            /// <summary>
            /// Counterpart of the generic overload for work with no result, used by Delete.
            /// </summary>
            private void TranslateException(IBardLocalPath localPath, Action action)
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    throw TranslateException(localPath, e);
                }
            }


            /// <summary>
            /// Re-lists the directory unconditionally with a detailed LIST and replaces its cache
            /// entry with the parsed result; the root is never listed. Parsing happens while the
            /// lock is held, so other cache users wait through the network round trip.
            /// </summary>
            private void RefreshCache(IBardLocalPath parent)
            {
                lock (_cacheLock)
                {
	                if (parent == parent.GetRoot()) return;

                    var newElements = ProcessFtpRequestSafe(parent, WebRequestMethods.Ftp.ListDirectoryDetails,
                        (ftpPath, response) =>
                        {
                            return ParseDirectoryListing(parent, response);
                        });
                    if (_cache.ContainsKey(parent))
                    {
                        _cache[parent] = newElements;
                    }
                    else _cache.Add(parent, newElements);
                }
            }


            /// <summary>
            /// Makes sure the parent listing that should hold this path is cached. It returns at
            /// once for the root and for a direct child of the root, which GetFromCache
            /// synthesizes. It also returns for a name already in the cached listing, unless force
            /// is set. A name missing from the listing triggers a re-list on every call, so
            /// repeated lookups of an absent file each cost one LIST.
            /// </summary>
            public void RefreshCacheFor(IBardLocalPath localPath, bool force)
            {
                lock (_cacheLock)
                {
	                if (localPath == localPath.GetRoot()) return;
	                var parent = localPath.GetParent();
	                // The parent takes the child's port so the LIST for it goes to the same port.
	                parent.Port = localPath.Port;

	                if ((parent == null) || (parent == localPath.GetRoot())) return;

                    if (_cache.ContainsKey(parent) && _cache[parent].ContainsKey(localPath.GetFileName()) && (!force)) return;
	                RefreshCache(parent);
                }
            }

            /// <summary>
            /// Issues one request and hands the open response to the callback without disposing it,
            /// so whatever the callback returns holds the response and its stream. In the shown
            /// code only downloads use it, with KeepAlive off so the control connection closes once
            /// that response is done.
            /// </summary>
            private T ProcessFtpRequest<T>(IBardLocalPath localPath, string method, FtpConnectionRequest<T> request)
            {
                FtpWebRequest ftpWebRequest = (FtpWebRequest) WebRequest.Create(PrepareUri(localPath));
                if (_credentials != null) ftpWebRequest.Credentials = new NetworkCredential(_credentials.User, _credentials.Password);
                ftpWebRequest.UseBinary = true;
                ftpWebRequest.Method = method;
                // Five minutes, in milliseconds, for the synchronous GetResponse call.
                ftpWebRequest.Timeout = 300000;
                // Set on the ServicePoint shared by requests to this host and port, so the limit
                // applies to all of them, not only to this request.
                ftpWebRequest.ServicePoint.ConnectionLimit = 10;
                ftpWebRequest.UsePassive = true;
                ftpWebRequest.KeepAlive = false;
                return request((FtpLocalPath) localPath, (FtpWebResponse) ftpWebRequest.GetResponse());
            }

            /// <summary>
            /// Same setup as ProcessFtpRequest, but the response is disposed once the callback
            /// returns. The callback must therefore read everything it needs first and must not
            /// hand the response out. KeepAlive stays on so later requests can reuse the control
            /// connection.
            /// </summary>
            private T ProcessFtpRequestSafe<T>(IBardLocalPath localPath, string method, FtpConnectionRequest<T> request)
            {
                FtpWebRequest ftpWebRequest = (FtpWebRequest) WebRequest.Create(PrepareUri(localPath));
                if (_credentials != null) ftpWebRequest.Credentials = new NetworkCredential(_credentials.User, _credentials.Password);
                ftpWebRequest.UseBinary = true;
                ftpWebRequest.Method = method;
                ftpWebRequest.Timeout = 300000;
                ftpWebRequest.ServicePoint.ConnectionLimit = 10;
                ftpWebRequest.UsePassive = true;
                ftpWebRequest.KeepAlive = true;
                using (FtpWebResponse response = (FtpWebResponse) ftpWebRequest.GetResponse())
                {
                    return request((FtpLocalPath) localPath, response);
                }
            }

            /// <summary>
            /// Builds the request URI from the path elements. For elements ["srv", "a", "b.txt"]
            /// and a root that prints as R, the text is R + "srv/%2F" + "a/" + "b.txt". The encoded
            /// slash after the first element makes FtpWebRequest resolve the rest from the server's
            /// root directory rather than the login directory.
            /// </summary>
            private Uri PrepareUri(IBardLocalPath localPath)
            {
                StringBuilder builder = new StringBuilder();
                for (int i = 0; i < localPath.PathElements.Length; i++)
                    if (i == 0) builder.Append(localPath.GetRoot()?.ToString() + localPath.PathElements[0] + "/%2F");
                    else if (i < localPath.PathElements.Length - 1) builder.Append(localPath.PathElements[i] + "/");
                    else builder.Append(localPath.PathElements[i]);
                
                UriBuilder uriBuilder = new UriBuilder(builder.ToString());
                int port;
                // A null _port prints as an empty string, which fails to parse, so the path's own
                // port is used; a set _port always wins. When neither parses, the URI keeps
                // whatever port the built text gives.
                if (Int32.TryParse(_port.ToString(), out port) || Int32.TryParse(localPath.Port.ToString(), out port))
                {
                    uriBuilder.Port = port;
                }
                return uriBuilder.Uri;
            }

            /// <summary>
            /// Parses a whitespace-split Unix LIST line. Column 0 holds the permission string,
            /// column 4 the size, columns 5 to 7 the month, day and year-or-time, and columns 8
            /// onward the name. Fewer than 9 columns, or a "." or ".." name, yields null. Because
            /// the split drops empty entries, runs of spaces inside a name come back as single
            /// spaces.
            /// </summary>
            private FTPRawInfo ParseUnixLine(string[] entries)
            {
                if (entries.Length < 9) return null;

                var security = entries[0];
                var directory = (security[0] == UnixDirectoryIndicator) || (security[0] == UnixLinkIndicator);
                var date = entries[5] + " "+entries[6]+" "+entries[7];

                var string_builder = new StringBuilder();
                for (var i = 8; i < entries.Length; i++)
                {
                    // On a link line, stop at the arrow so only the link's own name is kept, not
                    // its target.
                    if((entries[i] == UnixSymbolicLinkDirector) && (security[0] == UnixLinkIndicator)) break;
                    string_builder.Append(entries[i]);
                    string_builder.Append(' ');
                }

                // Trimming removes the trailing space the loop appends after the last word.
                var name = string_builder.ToString().Trim(' ');

                if (name == SelfDirectory || name == ParentDirectory) return null;

                DateTime time;

                // An unparseable date throws, and ParseDirectoryListing counts the line as
                // invalid.
                if (!DateTime.TryParseExact(date, new[] {"MMM dd yyyy","MMM dd HH:mm","MMM d yyyy","MMM d HH:mm"}, new CultureInfo("en-US"), DateTimeStyles.None, out time))
                    throw new ArgumentException("Cannot parse time");

                // A non-numeric size column makes long.Parse throw, with the same effect.
                return new FTPRawInfo(name, directory, time, long.Parse(entries[4]));
            }

            /// <summary>
            /// Parses a Windows-style line. Column 0 is the date as MM-dd-yy, column 1 the 12-hour
            /// time with AM/PM, column 2 either &lt;DIR&gt; or the size, and columns 3 onward the
            /// name, rejoined with single spaces. Fewer than 4 columns yields null; a bad date,
            /// time or size throws.
            /// </summary>
            private FTPRawInfo ParseWindowsLine(string[] entries)
            {
                if (entries.Length < 4) return null;

                DateTime date;

                if (!DateTime.TryParseExact(entries[0], new[] { "MM-dd-yy" }, new CultureInfo("en-US"), DateTimeStyles.None, out date))
                    throw new ArgumentException("Cannot parse time");

                DateTime time;

                if (!DateTime.TryParseExact(entries[1], new[] { "hh:mmtt" }, new CultureInfo("en-US"), DateTimeStyles.None, out time))
                    throw new ArgumentException("Cannot parse time");

                bool directory;
                long length;

                if (entries[2] == WindowsDirectoryIndicator)
                {
                    directory = true;
                    length = 0;
                }
                else
                {
                    directory = false;
                    length = long.Parse(entries[2]);
                }

                var stringBuilder = new StringBuilder();
                for (int i = 3; i < entries.Length; i++)
                {
                    stringBuilder.Append(entries[i]);
                    if(i!=entries.Length-1) stringBuilder.Append(' ');
                }

                var filename = stringBuilder.ToString();

                // Takes the day from the date column and the clock time from the time column,
                // since each was parsed separately.
                return new FTPRawInfo(filename, directory, date.Date + time.TimeOfDay, length);

            }

            /// <summary>
            /// Turns a detailed LIST response into a map from name to row. A line starting with 'l'
            /// is skipped, one starting with 'd' or '-' is read as Unix, and anything else as
            /// Windows. A line that throws is logged and counted as invalid, with the first row
            /// kept. That includes an empty line, whose first character can't be read, and a second
            /// row with a name already used.
            /// </summary>
            private IDictionary<string, FTPRawInfo> ParseDirectoryListing(IBardLocalPath localPath, FtpWebResponse response)
            {
                var elements = new Dictionary<string, FTPRawInfo>();

                StreamReader streamReader = new StreamReader(response.GetResponseStream());

                string line;
                var invalidLinesCounter = 0;
                var linesCounter = 0;
                while ((line = streamReader.ReadLine()) != null)
                {
                    try
                    {
	                    linesCounter++;
                        // Dropping empty entries keeps column positions independent of how many
                        // spaces pad each column.
                        var entries = line.Split(new []{' '}, StringSplitOptions.RemoveEmptyEntries);

                        if (line[0] == UnixLinkIndicator)
                        {
	                        continue;//links are not supported
                        }
                        else if ((line[0] == UnixDirectoryIndicator) || (line[0] == UnixFileIndicator))
                        {
                            var fileInfo = ParseUnixLine(entries);
                            if(fileInfo!=null)elements.Add(fileInfo.Name, fileInfo);
                        }
                        else//windows
                        {
                            var fileInfo = ParseWindowsLine(entries);
							if (fileInfo != null) elements.Add(fileInfo.Name, fileInfo);
                        }
                    }
                    catch (Exception ex)
                    {
                        _logger.Info("Troublesome FTP path: {0}", line);
                        _logger.Error(ex);
                        invalidLinesCounter++;
                    }
                }

                // Fails only when every line was invalid. Lines that parsed to null and skipped
                // links count as lines but not as invalid, and an empty listing returns an empty
                // map.
                if ((invalidLinesCounter == linesCounter) && (invalidLinesCounter != 0))
                    throw new FTPProtocolException(localPath, "All of listed filesystem elements has wrong format.");

                return elements;
            }

            /// <summary>
            /// The helper receives only the path string, so this connection's cache and credentials
            /// play no part.
            /// </summary>
            public string GetMimeType(IBardLocalPath element)
            {
                return TranslateException(element, () => Helpers.Extensions.GetMimeType(element.FullPath));
            }

            /// <summary>
            /// A missing element or parent folder is reported as NotExisting; any other failure,
            /// such as a lost connection or a refused login, is thrown translated.
            /// </summary>
            public LocalElementStatus GetStatus(IBardLocalPath element)
            {
                try
                {
                    // The lock is taken inside the translator so the refresh and the cache read
                    // form one step relative to other cache users.
                    return TranslateException(element, () =>
                    {
                        lock (_cacheLock)
                        {
                            return GetStatusInternal(element);
                        }
                    });
                }
                catch (Exceptions.Common.FileNotFoundException)
                {
                    return LocalElementStatus.NotExisting;
                }
            }

            /// <summary>
            /// Removes a directory or a file according to the current status, then forces a re-list
            /// of the parent so the cached row disappears; a path that doesn't exist is left alone
            /// without error.
            /// </summary>
            public void Delete(IBardLocalPath element)
            {
                TranslateException(element, () =>
                {
                    var status = GetStatusInternal(element);

                    if (status == LocalElementStatus.LocalDirectory)
                        ProcessFtpRequestSafe(element, WebRequestMethods.Ftp.RemoveDirectory, (ftpPath, response) => true);
                    else if (status == LocalElementStatus.LocalFile)
                        ProcessFtpRequestSafe(element, WebRequestMethods.Ftp.DeleteFile, (ftpPath, response) => true);
                    if (status != LocalElementStatus.NotExisting)
                        RefreshCacheFor(element, true);
                });
            }

            public void Move(IBardLocalPath oldElement, IBardLocalPath newElement)
            {
                throw new NotSupportedException();
            }

            public bool IsDirectory(IBardLocalPath element)
            {
                return TranslateException(element, () => GetStatusInternal(element) == LocalElementStatus.LocalDirectory);
            }

            /// <summary>
            /// A 550 reply while listing the parent is thrown as FileNotFoundException rather than
            /// returned as false, unlike GetStatus, which turns it into NotExisting.
            /// </summary>
            public bool Exists(IBardLocalPath element)
            {
                return TranslateException(element, () => GetStatusInternal(element) != LocalElementStatus.NotExisting);
            }

            /// <summary>
            /// Directories take their time from the parent's cached listing row. Files ask the
            /// server with a GetDateTimestamp (MDTM) request, whose reply fills LastModified. A
            /// path absent from the listing also takes the file branch, so a 550 reply then
            /// surfaces as FileNotFoundException.
            /// </summary>
            public DateTime GetLastWriteTime(IBardLocalPath element)
            {
                return TranslateException(element, () =>
                {
                    var status = GetStatusInternal(element);

                    if (status == LocalElementStatus.LocalDirectory)
                    {
                        RefreshCacheFor(element, false);
                        // The value depends on how the row was found: a listing row gives the
                        // server's time, a direct child of the root gives the current time, and
                        // the base path found only by the fallback probe gives DateTime.MinValue.
                        return GetFromCache(element).Timestamp;
                    }
                    else
                        return ProcessFtpRequestSafe(element, WebRequestMethods.Ftp.GetDateTimestamp, (localPath, response) => response.LastModified);
                });
            }

            /// <summary>
            /// Returns null for a missing path and for any failure, so null covers both an absent
            /// element and an error such as a lost connection. File and directory results both
            /// carry the cached row plus a timestamp from GetLastWriteTime, which for a file costs
            /// one more request.
            /// </summary>
            public IFSInfo GetInfo(IBardLocalPath element)
            {
                try
                {
                    return TranslateException<IFSInfo>(element, () =>
                    {
                        lock (_cacheLock)
                        {
                            var status = GetStatusInternal(element);
                            if (status == LocalElementStatus.NotExisting) return null;

                            DateTime timestamp = GetLastWriteTime(element);
                            if (status == LocalElementStatus.LocalFile) return new FTPFSInfo(element, GetFromCache(element), timestamp, this);
                            if (status == LocalElementStatus.LocalDirectory) return new FTPDirectoryInfo(element, GetFromCache(element), timestamp, this);
                            
                            return null;
                        }
                    });
                }
                catch (Exception)
                {
                    return null;
                }
            }

            /// <summary>
            /// Re-lists the directory every time, then issues a timestamp request for each file, so
            /// N files cost one LIST plus N requests, all made while the cache lock is held.
            /// </summary>
            public IFSInfo[] GetFiles(IBardLocalPath element)
            {
                return TranslateException(element, () =>
                {
                    lock (_cacheLock)
                    {
	                    RefreshCache(element);
                        List<IFSInfo> queue = new List<IFSInfo>();

                        // Reads the entry RefreshCache just stored for this directory; links and
                        // "." or ".." never appear because the parser dropped them.
                        foreach (var rawInfo in _cache[element].Values)
                        {
                            if (!rawInfo.IsDirectory)
                            {
                                var filepath = element.Combine(rawInfo.Name);
                                var timestamp = GetLastWriteTime(filepath);
                                queue.Add(new FTPFSInfo(filepath, rawInfo, timestamp, this));
                            }
                        }

                        return queue.ToArray();
                    }
                });
            }

            /// <summary>
            /// Like GetFiles, but for subdirectories, whose timestamps come from cached listing
            /// rows rather than from per-directory timestamp requests.
            /// </summary>
            public IFSDirectoryInfo[] GetDirectories(IBardLocalPath element)
            {
                return TranslateException(element, () =>
                {
                    lock (_cacheLock)
                    {
                        RefreshCache(element);
                        List<IFSDirectoryInfo> queue = new List<IFSDirectoryInfo>();

                        foreach (var rawInfo in _cache[element].Values)
                        {
                            if (rawInfo.IsDirectory)
                            {
                                var filepath = element.Combine(rawInfo.Name);
                                var timestamp = GetLastWriteTime(filepath);
                                queue.Add(new FTPDirectoryInfo(filepath, rawInfo, timestamp, this));
                            }
                        }

                        return queue.ToArray();
                    }
                });
            }

            /// <summary>
            /// Empty means the fresh listing has no parsed rows. Since links and "." or ".." are
            /// dropped, a directory that holds only symbolic links counts as empty.
            /// </summary>
            public bool IsEmpty(IBardLocalPath path)
            {
                return TranslateException(path, () =>
                {
                    lock (_cacheLock)
                    {
                        RefreshCache(path);
                        return _cache[path].Count == 0;
                    }
                });
            }

            public void CreateFolder(IBardLocalPath localPath)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Returns the download response with its stream still open; the caller must close it,
            /// and because KeepAlive is off, closing it also ends the control connection.
            /// </summary>
            [SuppressMessage("ReSharper", "UnknownExceptionType"), SuppressMessage("ReSharper", "UnknownExceptionType")]
            public FtpWebResponse GetFileStream(IBardLocalPath filePath)
            {
                return TranslateException(filePath, () => { 
                    return ProcessFtpRequest(filePath, WebRequestMethods.Ftp.DownloadFile, (ftpPath, request) => request);
                });
            }


            /// <summary>
            /// Reads the timestamp before the download starts, so the handle records the time the
            /// file had before the transfer; the open response is handed to an FTPSourceStream.
            /// </summary>
            [SuppressMessage("ReSharper", "UnknownExceptionType"), SuppressMessage("ReSharper", "UnknownExceptionType")]
            public WorkingCopyHandle GetFileStream(IBardLocalPath filePath, VssUsageMode forceVSS, Guid transferId, ITransferGroup transferGroup, ITransferToken token)
            {
                return TranslateException(filePath, () =>
                {
                    DateTime dateTime = GetLastWriteTime(filePath);
                    return ProcessFtpRequest(filePath, WebRequestMethods.Ftp.DownloadFile,
                            (ftpPath, request) => new WorkingCopyHandle(new FTPSourceStream(_userContext, this, request, ftpPath, _userContext.GetLogger()), dateTime)
                    );
                });
            }

            /// <summary>
            /// Answers from the parent's cached listing row, listing the parent only if the row
            /// isn't cached. A direct child of the root reports 0, and a path with no row ends in a
            /// translated SourceAccessException.
            /// </summary>
            public long GetLength(IBardLocalPath filePath)
            {
                return TranslateException(filePath,
                    () =>
                    {
                        lock (_cacheLock)
                        {
	                        RefreshCacheFor(filePath, false);
                            return GetFromCache(filePath).Length;
                        }
                    });

            }

            /// <summary>
            /// Clears only the cached listings; responses already returned by GetFileStream stay
            /// open with their callers.
            /// </summary>
            public void Dispose()
            {
                lock (_cacheLock)
                {
                    _cache.Clear();
                }
            }

            /// <summary>
            /// Both request helpers cast the path to FtpLocalPath after the response arrives, so a
            /// path of any other type throws InvalidCastException before the callback runs.
            /// </summary>
            private delegate T FtpConnectionRequest<T>(FtpLocalPath ftpPath, FtpWebResponse request);
        }
    }
