/*
 * Wraps drive-letter paths such as C:\a\b, keeping C:\ as the root and [a, b] as the elements.
 * CanWrap accepts any ASCII letter followed by a colon, and GetDriveName reads the letter back
 * from the rendered root.
 */
using System;
using System.IO;

namespace GarraNia.Paths.LocalPaths
{
	[Serializable]
	public class MountedLocalPath : IBardLocalPath, IDriveName
	{
		internal MountedLocalPath()
		{
		}

		static MountedLocalPath()
		{
			InitializeInvalidChars();
		}

		public MountedLocalPath(string path)
		{
			if (path == null)
			{
				throw new ArgumentNullException("Path");
			}

			if (!Path.IsPathRooted(path))
			{
				throw new ArgumentException($"Path is not rooted!");
			}

			_pathRoot = Path.GetPathRoot(path);
			string pathAfterRoot = path.Substring(_pathRoot.Length);

			string[] requestedPathArr = pathAfterRoot.Split(DirectorySeparatorChar);

			_pathElements = ValidatePathElements(requestedPathArr, InvalidChars);
		}

		internal MountedLocalPath(string[] pathElements, string pathRoot)
			: base(pathElements, pathRoot)
		{
		}

		internal MountedLocalPath(string pathRoot, string[] existingElements, string restOfPath) : base(pathRoot, existingElements, restOfPath)
		{
		}

		internal static bool CanWrap(string rawPath)
		{
			// [0] must be a drive letter and [1] == ':'
			if (!((rawPath[0] >= 'a' && rawPath[0] <= 'z') || (rawPath[0] >= 'A' && rawPath[0] <= 'Z')))
			{
				return false;
			}
			// Index 1 is read as well, so a string with only a letter throws instead of returning
			// false.
			if (rawPath[1] != ':')
			{
				return false;
			}

			return true;
		}


		public override IBardLocalPath GetParent()
		{
			var parentElements = GetParentPathElements();
			if (parentElements != null)
				return new MountedLocalPath(parentElements, _pathRoot);
			return null;
		}

		public override IBardLocalPath Combine(string childRelativePath)
		{
			return new MountedLocalPath(_pathRoot, _pathElements, childRelativePath);
		}

		public static MountedLocalPath Wrap(string filePath)
		{
			return new MountedLocalPath(filePath);
		}

		public override IBardLocalPath GetRoot()
		{
			return new MountedLocalPath(_pathRoot, new string[0], string.Empty);
		}

		public string GetDriveName()
		{
			var root = GetRoot();
			// Renders the root (for example C:\) and keeps the text before the colon, giving C.
			var splits = root.ToString().Split(':');
			var drive = splits[0];
			return drive;
		}
	}
}
