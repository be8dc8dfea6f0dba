/*
 * Wraps Unix-style absolute paths. The root comes from Path.GetPathRoot, and the rest is split on
 * the platform separator. The raw input string is kept only to find the drive whose name is the
 * longest prefix of it.
 */
using System;
using System.IO;
using System.Linq;

namespace GarraNia.Paths.LocalPaths
{
    [Serializable]
    public class MacMountedLocalPath : IBardLocalPath, IDriveName
	{
		/// <summary>
		/// Set only by the public constructor and read only by GetDriveName.
		/// </summary>
		private string _path;

		static MacMountedLocalPath()
		{
			InitializeInvalidChars();
		}

		public MacMountedLocalPath(string path)
		{
			if (path == null)
			{
				throw new ArgumentNullException("Path");
			}

			if (!Path.IsPathRooted(path))
			{
				throw new ArgumentException("Path is not rooted!");
			}

			_path = path;
			// Mac/Unix roots have 1 char and no "directory" => we keep on separating
			_pathRoot = Path.GetPathRoot(path);

			string pathAfterRoot = path.Substring(_pathRoot.Length);

			string[] requestedPathArr = pathAfterRoot.Split(DirectorySeparatorChar);

			_pathElements = ValidatePathElements(requestedPathArr, InvalidChars);
		}

		internal MacMountedLocalPath(string[] pathElements, string pathRoot) : base(pathElements, pathRoot)
		{
		}

		internal MacMountedLocalPath(string pathRoot, string[] existingElements, string restOfPath) : base(pathRoot, existingElements, restOfPath)
		{
		}

		internal static bool CanWrap(string rawPath)
		{
			// Only the first character is tested, so an empty string throws instead of returning
			// false.
			if (rawPath[0] != '/')
			{
				return false;
			}
			return true;
		}


		public override IBardLocalPath GetParent()
		{
			var parentElements = GetParentPathElements();
			return parentElements == null ? null : new MacMountedLocalPath(parentElements, _pathRoot);
		}

		public override IBardLocalPath Combine(string childRelativePath)
		{
			return new MacMountedLocalPath(_pathRoot, _pathElements, childRelativePath);
		}

		public override IBardLocalPath GetRoot()
		{
			// An empty rest adds a single empty element that validation drops, leaving just the
			// root.
			return new MacMountedLocalPath(_pathRoot, new string[0], string.Empty);
		}

		public string GetDriveName()
		{
			// Find the drive name using a sequential search (order them long names - short names)
			var drives = DriveInfo.GetDrives().OrderByDescending(x => x.Name.Length);

			// Drives are ordered longest name first so that the most specific mount wins. For
			// /Volumes/Data/x, /Volumes/Data is chosen over /.
			foreach (var d in drives)
			{
				if(_path.StartsWith(d.Name))
				{
					return d.Name;
				}
			}
			// If we are not hosted on a drive, throw
			throw new Exception("Path doesn't contain a drive name");
		}
	}
}
