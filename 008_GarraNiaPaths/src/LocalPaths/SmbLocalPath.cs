using System;

namespace GarraNia.Paths.LocalPaths
{
	[Serializable]
    public class SmbLocalPath : IBardLocalPath
    {
		static SmbLocalPath()
		{
			InitializeInvalidChars();
		}

		public const string SmbPrefix = @"\\";
		public const string SmbPrefix2 = "file://";

		internal SmbLocalPath(string path)
        {
	        if (path == null)
	        {
		        throw new ArgumentNullException("Path");
			}

			if (path.StartsWith(SmbPrefix2))
			{
				path = SmbPrefix + path.Substring(SmbPrefix2.Length).Replace('/', '\\');
			}

			if (!System.IO.Path.IsPathRooted(path))
			{
				throw new ArgumentException($"Path is not rooted!");
			}

			// Skips the two leading backslashes. The server name becomes the first validated
			// element and is moved into the root below.
			string pathAfterRoot = path.Substring(2);

			string[] requestedPathArr = pathAfterRoot.Split(DirectorySeparatorChar);

			string[] pathElements = ValidatePathElements(requestedPathArr, InvalidChars);

			// The empty string forces string concatenation, because char + char would add the
			// character codes as integers.
			_pathRoot = DirectorySeparatorChar + "" + DirectorySeparatorChar + pathElements[0] + DirectorySeparatorChar;
			_pathElements = new string[pathElements.Length - 1];
			Array.Copy(pathElements, 1, _pathElements, 0, _pathElements.Length);
		}

		internal SmbLocalPath(string[] pathElements, string pathRoot)
			: base(pathElements, pathRoot)
		{
		}

		internal SmbLocalPath(string pathRoot, string[] existingElements, string restOfPath) : base(pathRoot, existingElements, restOfPath)
		{
		}

		public static bool CanWrap(string rawPath)
		{
			if (rawPath.StartsWith(SmbPrefix) || rawPath.StartsWith(SmbPrefix2))
			{
				// Drive path is \\?\
				if (rawPath.Length > 2 && rawPath[2] == '?')
					return false;
				return true;
			}
			return false;
		}

		public override IBardLocalPath GetParent()
		{
			var parentElements = GetParentPathElements();
			if(parentElements != null)
				return new SmbLocalPath(parentElements, _pathRoot);
			return null;
		}

		public override IBardLocalPath Combine(string childRelativePath)
		{
			return new SmbLocalPath(_pathRoot, _pathElements, childRelativePath);
		}

		public SmbLocalPath GetShareName()
		{
			if (PathElements.Length > 0)
			{
				return new SmbLocalPath( new string[] { PathElements[0] }, _pathRoot );
			}
			return null;
		}

		public static SmbLocalPath Wrap(string path)
        {
            return new SmbLocalPath(path);
        }

		public override IBardLocalPath GetRoot()
		{
			// Parsing \\srv\ gives [srv, ""], and the trailing empty element is dropped. The
			// server then moves back into the root and no elements remain.
			return new SmbLocalPath(_pathRoot);
		}
	}
}
