using System;
using System.Text;
using System.Text.RegularExpressions;

namespace GarraNia.Paths.LocalPaths
{
    [Serializable]
	public class FtpLocalPath : IBardLocalPath
	{
		public const string FtpPrefix = "ftp://";
		public const string FtpPrefixWithBackslashes = @"ftp:\";
		private const char FtpSeparator = '/';
		private int? _port = null;

		static FtpLocalPath()
		{
			InitializeInvalidChars();
		}

		internal FtpLocalPath(string path)
		{
			if (path == null)
			{
				throw new ArgumentNullException("Path");
			}
			
			// Extract port and remove it from path
			Match match = Regex.Match(path, @":(?<port>\d+)", RegexOptions.Singleline);
			if(match.Success)
			{
				_port = int.Parse(match.Groups["port"].Value);
				path = path.Remove(match.Index, match.Length);
			}

			string shortPath = path.Substring(FtpPrefix.Length);
			string[] requestedPathArr = shortPath.Split(FtpSeparator);

			string[] pathElements = ValidatePathElements(requestedPathArr, InvalidChars);
			if (pathElements.Length == 0)
			{
				throw new ArgumentException("Path is not rooted");
			}
			_pathRoot = FtpPrefix;
			_pathElements = new string[pathElements.Length];
			Array.Copy(pathElements, 0, _pathElements, 0, pathElements.Length);
		}

		internal FtpLocalPath(string pathRoot, string[] existingElements) : base(existingElements, pathRoot)
		{
		}

		/// <summary>
		/// Splits restOfPath on '/' rather than on the platform separator used by the base
		/// constructor.
		/// </summary>
		internal FtpLocalPath(string pathRoot, string[] existingElements, string restOfPath) 
		{
			_pathRoot = pathRoot;
			var elements = CombineElements(existingElements, restOfPath, FtpSeparator);
			_pathElements = ValidatePathElements(elements, InvalidChars);
		}

		public static bool CanWrap(string path)
		{
			return path.StartsWith(FtpPrefix);
		}

		public override IBardLocalPath GetParent()
		{
			string[] parentElements = GetParentPathElements();
			if (parentElements != null)
				return new FtpLocalPath(_pathRoot, parentElements);
			return null;
		}

		public override IBardLocalPath Combine(string childRelativePath)
		{
			return new FtpLocalPath(_pathRoot, _pathElements, childRelativePath) { _port = _port };
		}

		protected override string BuildFullPath()
		{
			var builder = new StringBuilder();
			builder.Append(_pathRoot);
			builder.Append(string.Join("/" + string.Empty, _pathElements));
			return builder.ToString();
		}

		public override IBardLocalPath GetRoot()
		{
			return new FtpLocalPath(_pathRoot, new string[0]);
		}

		public override int? Port { get => _port; set => _port = value; }
	}
}
