/*
 * Reads files and folders on an FTP server through FtpWebRequest, answering existence, type, size
 * and timestamp questions from cached directory listings. A query about a path first makes sure
 * its parent folder has been listed with LIST. The Unix- or Windows-style lines are parsed into
 * entries keyed by name, and the element is then looked up by its file name. Requests go through
 * one of two helpers that differ only in whether the response is disposed after the callback.
 * Public operations run their work through TranslateException so that failures surface as
 * SourceAccessException subtypes. One lock guards the cache and stays held across the network
 * calls that refill it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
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
	public class FTPSourceConnection : ISourceConnection
	{
		private const char UnixDirectoryIndicator = 'd';
		private const char UnixLinkIndicator = 'l';
		private const string UnixSymbolicLinkDirector = "->";
		private const string WindowsDirectoryIndicator = "<DIR>";
		private const char UnixFileIndicator = '-';
		/// <summary>
		/// Entries named . or .. are dropped from listings, so they never count as children.
		/// </summary>
		private const string SelfDirectory = ".";
		private const string ParentDirectory = "..";

		private readonly OrdinaryCredentials _credentials;
		private readonly IBardLocalPath _localPath;
		private readonly ILoggedUserContext _userContext;
		/// <summary>
		/// Port set for the whole connection; PrepareUri prefers it over the port carried by the
		/// path, and null leaves the path's port in charge.
		/// </summary>
		private long? _port;
		private readonly ILogger _logger;
		/// <summary>
		/// Monitor locks are reentrant, so public methods can hold this lock while calling helpers
		/// that take it again.
		/// </summary>
		private readonly object _cacheLock = new object();
		/// <summary>
		/// Maps a folder path to the entries of its last LIST, keyed by entry name.
		/// </summary>
		private readonly Dictionary<IBardLocalPath, IDictionary<string, FTPRawInfo>> _cache = new Dictionary<IBardLocalPath, IDictionary<string, FTPRawInfo>>();

		public FTPSourceConnection(ILoggedUserContext userContext, IBardLocalPath localPath, Credentials credentials, long? port, ILogger logger)
		{
			// The cast throws for any other credential kind; null stays null, and requests then
			// carry no credentials.
			_credentials = (OrdinaryCredentials)credentials;
			_localPath = localPath;
			_userContext = userContext;
			_port = port;
			_logger = logger;
		}

		/// <summary>
		/// The root itself yields null and so reads as NotFound. Paths one level below the root are
		/// always treated as directories without asking the server, with the current time as
		/// timestamp and zero length.
		/// </summary>
		private FTPRawInfo GetFromCache(IBardLocalPath localPath)
		{
			if (localPath == localPath.GetRoot())
				return null;

			if (localPath.GetParent() == localPath.GetRoot())
				return new FTPRawInfo(localPath.GetFileName(), true, DateTime.Now, 0);

			lock (_cacheLock)
			{
				if (_cache.ContainsKey(localPath.GetParent()) && _cache[localPath.GetParent()].ContainsKey(localPath.GetFileName()))
					return _cache[localPath.GetParent()][localPath.GetFileName()];
			}


			// A cache miss on the connection's configured path still counts as a directory if an
			// NLST on it succeeds; its timestamp is then DateTime.MinValue.
			if (localPath == _localPath && DirectoryExistsAlternative(localPath))
				return new FTPRawInfo(localPath.GetFileName(), true, DateTime.MinValue, 0);

			return null;
		}

		/// <summary>
		/// Only a WebException counts as absence; reading one line is enough, since success of the
		/// request is what is tested.
		/// </summary>
		private bool DirectoryExistsAlternative(IBardLocalPath localPath)
		{
			try
			{
				return ProcessFtpRequestSafe(localPath, "NLST", (ftpPath, request) =>
				{
					new StreamReader(request.GetResponseStream()).ReadLine();
					return true;
				});
			}
			catch (WebException)
			{
				return false;
			}
		}

		/// <summary>
		/// The parent is listed only when its listing is missing or lacks the element, so repeated
		/// checks on a known element make no request.
		/// </summary>
		private LocalElementStatus GetStatusInternal(IBardLocalPath localPath)
		{
			RefreshCacheFor(localPath, false);
			var info = GetFromCache(localPath);

			if (info == null)
				return LocalElementStatus.NotFound;
			if (info.IsDirectory)
				return LocalElementStatus.Directory;
			return LocalElementStatus.File;
		}

		/// <summary>
		/// Connect failure or closed connection becomes SourceConnectionLostException. FTP reply
		/// 550 becomes FileNotFoundException, 530 becomes AuthorizationException, and any other FTP
		/// reply becomes FTPProtocolException with the server's status text. Other WebException
		/// statuses and non-web exceptions fall through to a plain SourceAccessException built from
		/// the path.
		/// </summary>
		private SourceAccessException TranslateException(IBardLocalPath localPath, Exception e)
		{
			if (e is WebException)
			{
				var v = e as WebException;
				if (v.Status == WebExceptionStatus.ConnectFailure || v.Status == WebExceptionStatus.ConnectionClosed)
					return new SourceConnectionLostException(localPath, e);

				if (v.Status == WebExceptionStatus.ProtocolError && v.Response is FtpWebResponse)
				{
					var m = v.Response as FtpWebResponse;
					if (m.StatusCode == FtpStatusCode.ActionNotTakenFileUnavailable)
						return new Exceptions.Common.FileNotFoundException(localPath, e);
					if (m.StatusCode == FtpStatusCode.NotLoggedIn)
						return new AuthorizationException(localPath);
					return new FTPProtocolException(localPath, m.StatusDescription, e);
				}
			}
			else
			{
				// An exception already translated by a nested call is wrapped again with its
				// message kept. Its specific subtype survives only as InnerException.
				if (e is SourceAccessException)
					return new SourceAccessException((SourceAccessException)e);
			}
			return new SourceAccessException(localPath, e);
		}

		/// <summary>
		/// Runs the work and rethrows any exception through the translator, so callers see only
		/// SourceAccessException and its subtypes.
		/// </summary>
		private T TranslateException<T>(IBardLocalPath localPath, Func<T> a)
		{
			try
			{
				return a.Invoke();
			}
			catch (Exception e)
			{
				throw TranslateException(localPath, e);
			}
		}

		private void TranslateException(IBardLocalPath localPath, Action a)
		{
			try
			{
				a.Invoke();
			}
			catch (Exception e)
			{
				throw TranslateException(localPath, e);
			}
		}

		/// <summary>
		/// Replaces this folder's cached listing with a fresh LIST; a failing LIST leaves the
		/// previous listing in place. The root is never listed, since GetFromCache synthesizes its
		/// children.
		/// </summary>
		private void RefreshCache(IBardLocalPath parent)
		{
			lock (_cacheLock)
			{
				if (parent == parent.GetRoot())
					return;

				var l = ProcessFtpRequestSafe(parent, "LIST", (ftpPath, response) => ParseDirectoryListing(parent, response));

				if (_cache.ContainsKey(parent))
					_cache[parent] = l;
				else
					_cache.Add(parent, l);
			}
		}

		/// <summary>
		/// With force false, the parent is listed only when its listing is absent or lacks the
		/// element's name; force true always relists, as Delete needs after a removal.
		/// </summary>
		public void RefreshCacheFor(IBardLocalPath localPath, bool force)
		{
			lock (_cacheLock)
			{
				if (localPath == localPath.GetRoot())
					return;

				var m = localPath.GetParent();
				// The parent takes the element's port, so the listing goes to the same server
				// port.
				m.Port = localPath.Port;
				if (m == null || m == localPath.GetRoot())
					return;

				if (_cache.ContainsKey(m) && _cache[m].ContainsKey(localPath.GetFileName()) && (!force))
					return;

				RefreshCache(m);
			}
		}

		private delegate T FtpConnectionRequest<T>(FtpLocalPath ftpPath, FtpWebResponse request);

		/// <summary>
		/// Leaves the response open and hands it to the callback, which then owns it; GetFileStream
		/// relies on this to return a live RETR download.
		/// </summary>
		private T ProcessFtpRequest<T>(IBardLocalPath localPath, string method, FtpConnectionRequest<T> request)
		{
			var f = (FtpWebRequest)WebRequest.Create(PrepareUri(localPath));
			if (_credentials != null)
				f.Credentials = new NetworkCredential(_credentials.User, _credentials.Password);

			// Each request uses binary mode, passive data connections and a 30-second timeout.
			// With keep-alive off, each request opens and closes its own control connection.
			f.UseBinary = true;
			f.Method = method;
			f.Timeout = 30000;
			f.ServicePoint.ConnectionLimit = 10;
			f.UsePassive = true;
			f.KeepAlive = false;
			return request((FtpLocalPath)localPath, (FtpWebResponse)f.GetResponse());
		}

		/// <summary>
		/// Same setup as ProcessFtpRequest, but the response is disposed once the callback returns,
		/// so the callback must finish reading before then.
		/// </summary>
		private T ProcessFtpRequestSafe<T>(IBardLocalPath localPath, string method, FtpConnectionRequest<T> request)
		{
			var f = (FtpWebRequest)WebRequest.Create(PrepareUri(localPath));
			if (_credentials != null)
				f.Credentials = new NetworkCredential(_credentials.User, _credentials.Password);

			f.UseBinary = true;
			f.Method = method;
			f.Timeout = f.Timeout = 30000;
			f.ServicePoint.ConnectionLimit = 10;
			f.UsePassive = true;
			f.KeepAlive = false;

			using (var l = (FtpWebResponse)f.GetResponse())
				return request((FtpLocalPath)localPath, l);
		}

		/// <summary>
		/// For elements a, b and c this yields the root followed by a/%2F, b/ and c. The encoded
		/// slash makes the rest of the path start at the server's filesystem root instead of the
		/// login folder.
		/// </summary>
		private Uri PrepareUri(IBardLocalPath localPath)
		{
			var b = new StringBuilder();
			for (var i = 0; i < localPath.PathElements.Length; i++)
			{
				if (i == 0)
				{
					b.Append(localPath.GetRoot() + localPath.PathElements[0] + "/%2F");
				}
				else
				{
					if (i < localPath.PathElements.Length - 1)
						b.Append(localPath.PathElements[i] + "/");
					else
						b.Append(localPath.PathElements[i]);
				}
			}
			var ur = new UriBuilder(b.ToString());

			// A null connection port prints as an empty string and fails to parse, so the path's
			// port is tried next. If both fail or exceed the int range, UriBuilder keeps the port
			// it took from the text.
			if (int.TryParse(_port.ToString(), out int a) || int.TryParse(localPath.Port.ToString(), out a))
				ur.Port = a;

			return ur.Uri;
		}

		/// <summary>
		/// Expects the size in field 4, month, day and time or year in fields 5 to 7, and the name
		/// from field 8 on. For example, drwxr-xr-x 2 u g 4096 Mar 3 17:50 my  dir gives directory
		/// my dir of size 4096, with the date matched by MMM d HH:mm. Runs of spaces in a name
		/// collapse to one, since the split dropped empty fields.
		/// </summary>
		private FTPRawInfo ParseUnixLine(string[] entries)
		{
			// Minimum is 9 based on sample data. May need to adjust if directories are coming across as 8.
			if (entries.Length < 9)
			{
				return null;
			}

			var permissions = entries[0];

			var isDirectory = permissions[0] == UnixDirectoryIndicator || permissions[0] == UnixLinkIndicator;

			var lastModified = $"{entries[5]} {entries[6]} {entries[7]}";
			var fileName = new StringBuilder();

			for (var i = 8; i < entries.Length; i++)
			{
				// For a link, the target after -> is left out of the name.
				if (entries[i] == UnixSymbolicLinkDirector && permissions[0] == UnixLinkIndicator)
					break;
				fileName.Append(entries[i]);
				fileName.Append(' ');
			}

			var name = fileName.ToString().Trim(' ');

			if (name == SelfDirectory || name == ParentDirectory)
				return null;

			// Listings may display dates as "Mar 13 2014" or "Mar 13 17:50"
			if (!DateTime.TryParseExact(lastModified, new[] { "MMM dd yyyy", "MMM dd HH:mm", "MMM d yyyy", "MMM d HH:mm" }, new CultureInfo("en-US"), DateTimeStyles.None, out DateTime time))
			{
				// ParseDirectoryListing catches this per line and counts it as a bad line.
				throw new ArgumentException("Cannot parse time");
			}

			return new FTPRawInfo(name, isDirectory, time, long.Parse(entries[4]));
		}

		/// <summary>
		/// Parses DOS-style lines such as 03-13-14 05:50PM &lt;DIR&gt; Reports: date, 12-hour time,
		/// then &lt;DIR&gt; or a size, then the name rejoined with single spaces. Date and time are
		/// merged into one DateTime, and directories get length zero.
		/// </summary>
		private FTPRawInfo ParseWindowsLine(string[] entries)
		{
			if (entries.Length < 4)
			{
				return null;
			}

			if (!DateTime.TryParseExact(entries[0], "MM-dd-yy", new CultureInfo("en-US"), DateTimeStyles.None, out DateTime date))
			{
				throw new ArgumentException("Cannot parse time");
			}

			if (!DateTime.TryParseExact(entries[1], "hh:mmtt", new CultureInfo("en-US"), DateTimeStyles.None, out DateTime time))
			{
				throw new ArgumentException("Cannot parse time");
			}

			bool isDirectory;
			long fileSize;

			if (entries[2] == WindowsDirectoryIndicator)
			{
				isDirectory = true;
				fileSize = 0;
			}
			else
			{
				isDirectory = false;
				fileSize = long.Parse(entries[2]);
			}

			var name = new StringBuilder();
			for (var i = 3; i < entries.Length; i++)
			{
				name.Append(entries[i]);
				if (i != entries.Length - 1)
					name.Append(' ');
			}

			return new FTPRawInfo(name.ToString(), isDirectory, date.Date + time.TimeOfDay, fileSize);
		}

		/// <summary>
		/// Each line is routed by its first character: l lines are skipped, d or - go to the Unix
		/// parser, and anything else goes to the Windows parser. A line that parses to null is
		/// dropped silently, such as a Unix total 12 header, which has too few fields for the
		/// Windows parser.
		/// </summary>
		private IDictionary<string, FTPRawInfo> ParseDirectoryListing(IBardLocalPath localPath, FtpWebResponse response)
		{
			var dictionary = new Dictionary<string, FTPRawInfo>();
			var reader = new StreamReader(response.GetResponseStream());

			string line;
			var incorrectElements = 0;
			var totalIterations = 0;
			while ((line = reader.ReadLine()) != null)
				try
				{
					totalIterations++;
					var entries = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
					if (line[0] == UnixLinkIndicator)
					{
						continue;
					}
					if (line[0] == UnixDirectoryIndicator || line[0] == UnixFileIndicator)
					{
						var parsedLine = ParseUnixLine(entries);
						if (parsedLine != null)
						{
							dictionary.Add(parsedLine.Name, parsedLine);
						}
					}
					else
					{
						var parsedLine = ParseWindowsLine(entries);
						if (parsedLine != null)
						{
							dictionary.Add(parsedLine.Name, parsedLine);
						}
					}
				}
				catch (Exception e)
				{
					// An empty line, an unparseable date or size, or a repeated name throws before
					// this point. The line is logged and counted, and for a repeated name the
					// first entry is kept.
					_logger.Info("Troublesome FTP path: {0}", line);
					_logger.Error(e);
					incorrectElements++;
				}
			// Only a listing in which every line failed is rejected; an empty listing yields an
			// empty dictionary. Skipped link lines count toward the total, so they keep this from
			// firing.
			if (incorrectElements == totalIterations && incorrectElements != 0)
				throw new FTPProtocolException(localPath, "All of listed filesystem elements has wrong format.");
			return dictionary;
		}

		public string GetMimeType(IBardLocalPath element)
		{
			return TranslateException(element, () => element.FullPath.GetMimeType());
		}

		public FileAttributes GetAttributes(IBardLocalPath element)
		{
			// Relies on GetInfo, which returns null for a missing element or any failure.
			return GetInfo(element).Attributes;
		}

		public string GetName(IBardLocalPath element)
		{
			return element.GetFileName();
		}

		/// <summary>
		/// A missing element or parent folder is reported as NotFound; any other failure, such as
		/// a lost connection or a refused login, is thrown translated.
		/// </summary>
		public LocalElementStatus GetStatus(IBardLocalPath element)
		{
			try
			{
				return TranslateException(element, () =>
				{
					// Holding the lock across refresh and lookup keeps another thread from
					// replacing the parent's listing between the two steps.
					lock (_cacheLock)
						return GetStatusInternal(element);
				});
			}
			catch (Exceptions.Common.FileNotFoundException)
			{
				return LocalElementStatus.NotFound;
			}

		}

		/// <summary>
		/// Sends RMD for a directory and DELE for a file, then forces a relist of the parent so
		/// later queries see the removal. A missing element is a no-op.
		/// </summary>
		public void Delete(IBardLocalPath element)
		{
			TranslateException(element, () =>
			{
				var status = GetStatusInternal(element);
				if (status == LocalElementStatus.Directory)
					ProcessFtpRequestSafe(element, "RMD", (a, v) => true);
				else
				{
					if (status == LocalElementStatus.File)
						ProcessFtpRequestSafe(element, "DELE", (a, v) => true);
				}
				if (status != LocalElementStatus.NotFound)
					RefreshCacheFor(element, true);
			});
		}

		public void Move(IBardLocalPath oldElement, IBardLocalPath newElement)
		{
			throw new NotImplementedException();
		}

		public bool IsFile(IBardLocalPath element)
		{
			return (TranslateException(element, () => GetStatusInternal(element) == LocalElementStatus.File));
		}

		public bool IsDirectory(IBardLocalPath element)
		{
			return (TranslateException(element, () => GetStatusInternal(element) == LocalElementStatus.Directory));
		}

		public bool Exists(IBardLocalPath element)
		{
			return (TranslateException(element, () => GetStatusInternal(element) != LocalElementStatus.NotFound));
		}

		public DateTime GetLastWriteTime(IBardLocalPath element)
		{
			// Directories take their timestamp from the parent listing. Files ask the server with
			// MDTM and use the reply's LastModified, costing one request per call.
			return TranslateException(element, () =>
			{
				if (GetStatusInternal(element) == LocalElementStatus.Directory)
				{
					RefreshCacheFor(element, false);
					return GetFromCache(element).Timestamp;
				}
				return ProcessFtpRequestSafe(element, "MDTM", (localPath, response) => response.LastModified);
			});
		}

		public IFSInfo GetInfo(IBardLocalPath element)
		{
			// Every failure, including a lost connection, yields null just as a missing element
			// does, so callers cannot tell them apart.
			try
			{
				return TranslateException(element, () =>
				{
					lock (_cacheLock)
					{
						var l = GetStatusInternal(element);
						if (l == LocalElementStatus.NotFound)
							return null;
						var m = GetLastWriteTime(element);

						if (l == LocalElementStatus.File)
							return new FTPFSInfo(element, GetFromCache(element), m, this);
						if (l == LocalElementStatus.Directory)
							return new FTPDirectoryInfo(element, GetFromCache(element), m, this);
						return null;
					}
				});
			}
			catch (Exception)
			{
				return null;
			}
		}

		public IFSInfo[] GetFiles(IBardLocalPath element)
		{
			// Relists the folder itself, then sends one MDTM per file for its timestamp, so a
			// folder with 20 files costs 21 requests.
			return TranslateException(element, () =>
			{
				lock (_cacheLock)
				{
					RefreshCache(element);
					var l = new List<IFSInfo>();
					foreach (var e in _cache[element].Values)
					{
						if (!e.IsDirectory)
						{
							var time = GetLastWriteTime(element.Combine(e.Name));
							l.Add(new FTPFSInfo(element.Combine(e.Name), e, time, this));
						}
					}
					return l.ToArray();
				}
			});
		}

		public IFSDirectoryInfo[] GetDirectories(IBardLocalPath element)
		{
			// Subfolder timestamps come from the listing just fetched, so no request is made per
			// subfolder.
			return TranslateException(element, () =>
			{
				lock (_cacheLock)
				{
					RefreshCache(element);
					var l = new List<IFSDirectoryInfo>();
					foreach (var e in _cache[element].Values)
					{
						if (e.IsDirectory)
						{
							var time = GetLastWriteTime(element.Combine(e.Name));
							l.Add(new FTPDirectoryInfo(element.Combine(e.Name), e, time, this));
						}
					}
					return l.ToArray();
				}
			});
		}

		public bool IsEmpty(IBardLocalPath path)
		{
			// Relists on every call; because ., .. and link lines are never stored, a folder
			// holding only those counts as empty.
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
			throw new NotImplementedException();
		}


		public FtpWebResponse GetFileStream(IBardLocalPath filePath)
		{
			// Returns the open RETR response, which the caller owns and must dispose; only errors
			// while opening are translated.
			return TranslateException(filePath, () => ProcessFtpRequest<FtpWebResponse>(filePath, "RETR", (ftpPath, request) => request));
		}

		public WorkingCopyHandle GetFileStream(IBardLocalPath filePath, VssUsageMode forceVSS, Guid transferId, ITransferGroup transferGroup, ITransferToken token)
		{
			// The timestamp is read before the download starts, and the open response is handed to
			// FTPSourceStream inside the returned handle.
			return TranslateException(filePath, () =>
			{
				var timestamp = GetLastWriteTime(filePath);
				return ProcessFtpRequest(filePath, "RETR", (ftpPath, request) => new WorkingCopyHandle(new FTPSourceStream(_userContext, this, request, ftpPath, _userContext.GetLogger()), timestamp));
			});
		}

		public long GetLength(IBardLocalPath filePath)
		{
			// The length comes from the size column of the parent listing, so it is only as fresh
			// as that listing.
			return TranslateException(filePath, () =>
			{
				lock (_cacheLock)
				{
					RefreshCacheFor(filePath, false);
					return GetFromCache(filePath).Length;
				}
			});
		}


		public void Dispose()
		{
			// Only cached listings are dropped, since keep-alive is off and no connection stays
			// open between requests.
			lock (_cacheLock)
			{
				_cache.Clear();
			}
		}
	}
}
