 /*
  * Models local file-system paths as a root string plus a validated array of elements. Wrap picks
  * the concrete subclass for a raw string by testing drive-letter, leading-slash, SMB and FTP
  * forms in that order. The shared InvalidChars table is filled by each subclass's static
  * constructor, so it is ready before any subclass constructor validates elements. Equality,
  * ancestry and segment extraction compare the root culture-sensitively and the elements
  * case-sensitively, while the hash lowercases elements.
  */
 using System;
using System.IO;
using GarraNia.Paths.LocalPaths;

namespace GarraNia.Paths
{
	[Serializable]
	public abstract class IBardLocalPath : IBardPath, IEquatable<IBardLocalPath>
	{
		/// <summary>
		/// Fills the table shared by all local path types with character codes 0 to 31 plus four
		/// punctuation characters. Each subclass static constructor calls it again and rebuilds the
		/// same table.
		/// </summary>
		internal static void InitializeInvalidChars()
		{
			InvalidChars = new char[36];
			for (int i = 0; i < 32; i++)
			{
				InvalidChars[i] = (char) i;
			}
			InvalidChars[32] = '"';
			InvalidChars[33] = '<';
			InvalidChars[34] = '>';
			InvalidChars[35] = '|';
		}

		/// <summary>
		/// Null until the first local path subclass is touched, because only their static
		/// constructors initialize it.
		/// </summary>
		protected static char[] InvalidChars;

		public static readonly char DirectorySeparatorChar = Path.DirectorySeparatorChar;

		public static readonly string TemporaryFileExtension = ".galrarixtmp";

		/// <summary>
		/// Get the parent path of this path.
		/// </summary>
		public abstract IBardLocalPath GetParent();

		/// <summary>
		/// Combine this path with a relative path.
		/// </summary>
		public abstract IBardLocalPath Combine(string childRelativePath);

		/// <summary>
		/// Get the root part of this local path.
		/// </summary>
		public abstract IBardLocalPath GetRoot();

		internal IBardLocalPath()
		{
		}

		/// <summary>
		/// Stores both arguments as given, with no null check or validation, so callers must pass
		/// elements that have already been validated.
		/// </summary>
		internal IBardLocalPath(string[] pathElements, string pathRoot)
		{
			_pathRoot = pathRoot;
			_pathElements = pathElements;
		}

		protected string _pathRoot;

		/// <summary>
		/// Splits restOfPath on the platform separator and appends the pieces to existingElements
		/// before validating. With '\' as the separator, existing [a] and rest b\c give [a, b, c].
		/// An empty rest adds one trailing empty element, which validation drops.
		/// </summary>
		internal IBardLocalPath(string pathRoot, string[] existingElements, string restOfPath)
		{
			if (pathRoot == null)
			{
				throw new ArgumentException("Pathroot");
			}
			_pathRoot = pathRoot;

			var elements = CombineElements(existingElements, restOfPath, DirectorySeparatorChar);

			_pathElements = ValidatePathElements(elements, InvalidChars);
		}

		/// <summary>
		/// Any failure is logged with the trimmed string and rethrown unchanged. This includes the
		/// final ArgumentException and the index errors that CanWrap raises on strings too short to
		/// test.
		/// </summary>
		public static IBardLocalPath Wrap(string localPath, NLog.ILogger logger)
		{
			try
			{
				localPath = TrimLocalPath(localPath);

				#region Mounted Paths

				if (MountedLocalPath.CanWrap(localPath))
					return new MountedLocalPath(localPath);

				#endregion Mounted Paths

				if (MacMountedLocalPath.CanWrap(localPath))
					return new MacMountedLocalPath(localPath);

				#region Network Paths

				if (SmbLocalPath.CanWrap(localPath))
					return new SmbLocalPath(localPath);

				#endregion Network Paths

				#region Ftp Paths

				if (FtpLocalPath.CanWrap(localPath))
					return new FtpLocalPath(localPath);

				#endregion

				throw new ArgumentException("Cannot find suitable constructor for CymeVelLocalPath");
			}
			catch
			{
				logger.Info("Troublesome path: [" + localPath + "]");
				throw;
			}
		}

		/// <summary>
		/// Trimming runs before the type tests, so leading whitespace cannot defeat the
		/// first-character checks.
		/// </summary>
		private static string TrimLocalPath(string localPath)
		{
			localPath = localPath.Trim();
			localPath = Helpers.Paths.PathPrefixer.RemoveLongPathPrefixIfNeeded(localPath);
			return localPath;
		}

		/// <summary>
		/// Check if this path is an ancestor of the supposedChildPath
		/// </summary>
		/// <param name="supposedChildPath"></param>
		/// <returns></returns>
		public bool IsAncestorOf(IBardLocalPath supposedChildPath)
		{
			// A path is never its own ancestor. The child must have exactly the same root and
			// strictly more elements, so C:\a is an ancestor of C:\a\b but not of C:\a or D:\a\b.
			// The concrete types are not compared.
			if (!_pathRoot.Equals(supposedChildPath._pathRoot, StringComparison.CurrentCulture))
			{
				return false;
			}
			var supposedChildElements = supposedChildPath.Split();
			if (!(_pathElements.Length < supposedChildElements.Length))
			{
				return false;
			}
			return PathElementsEquals(supposedChildElements, _pathElements.Length, canHaveMore: true);
		}

		/// <summary>
		/// Returns the elements that follow the ancestor's element count. For example, this
		/// C:\a\b\c with ancestor C:\a gives [b, c].
		/// </summary>
		public string[] GetSegmentsBelowAncestor(IBardLocalPath ancestorPath)
		{
			if (ancestorPath == null)
			{
				throw new ArgumentNullException(nameof(ancestorPath));
			}

			// The != operator goes through Equals, so an equal path is accepted and yields an
			// empty array. Any other path that is not an ancestor throws.
			if (ancestorPath != this && !ancestorPath.IsAncestorOf(this))
			{
				throw new InvalidOperationException();
			}

			var result = new string[_pathElements.Length - ancestorPath._pathElements.Length];
			System.Array.Copy(_pathElements, ancestorPath._pathElements.Length, result, 0, result.Length);
			return result;
		}

		/// <summary>
		/// Equal only when the runtime types match, the roots match, and both element arrays have
		/// the same length with the same elements in order.
		/// </summary>
		public bool Equals(IBardLocalPath other)
		{
			if (other is null)
			{
				return false;
			}

			if (ReferenceEquals(other, this))
			{
				return true;
			}

			if (GetType() != other.GetType())
			{
				return false;
			}

			if (!_pathRoot.Equals(other._pathRoot, StringComparison.CurrentCulture))
			{
				return false;
			}

			return PathElementsEquals(other._pathElements, _pathElements.Length, canHaveMore: false);
		}

		/// <summary>
		/// Sums the hashes of the lowercased elements, so neither the root nor the element order
		/// affects the result. Equal paths still get equal hashes because their elements match.
		/// </summary>
		public override int GetHashCode()
		{
			int hashCode = 0;
			foreach (string element in _pathElements)
			{
				hashCode += element.ToLower().GetHashCode();
			}

			return hashCode;
		}

		/// <summary>
		/// amountOfElementsToCompare must not exceed this path's length. With canHaveMore true, the
		/// other array only needs that many matching leading elements; with false, it must be
		/// exactly that long. Elements are compared with the culture-sensitive, case-sensitive
		/// string.Compare.
		/// </summary>
		private bool PathElementsEquals(string[] otherElements, int amountOfElementsToCompare, bool canHaveMore)
		{
			if (_pathElements.Length < amountOfElementsToCompare)
			{
				//this can happen when ancestor is not really ancestor, maybe should handle differently?
				throw new IndexOutOfRangeException(nameof(amountOfElementsToCompare));
			}
			if (otherElements.Length < amountOfElementsToCompare)
			{
				return false;
			}
			if (!canHaveMore && !(otherElements.Length == amountOfElementsToCompare))
			{
				return false;
			}
			for (int i = 0; i < amountOfElementsToCompare; i++)
			{
				if (string.Compare(_pathElements[i], otherElements[i]) != 0)
				{
					return false;
				}
			}
			return true;
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as IBardLocalPath);
		}

		public override string ToString()
		{
			return FullPath;
		}

		/// <summary>
		/// The casts to object keep the null tests from calling this operator again.
		/// </summary>
		public static bool operator==(IBardLocalPath p1, IBardLocalPath p2)
		{
			if (((object)p1) == null)
			{
				// ReSharper disable once ConditionIsAlwaysTrueOrFalse
				if (((object)p2) == null)
				{
					return true;
				}
				return false;
			}
			return p1.Equals(p2);
		}

		public static bool operator!=(IBardLocalPath p1, IBardLocalPath p2)
		{
			return !(p1 == p2);
		}

		/// <summary>
		/// Joins the elements with the platform separator and puts the root in front with no
		/// separator added between them. For example, root C:\ plus [a, b] gives C:\a\b.
		/// </summary>
		protected override string BuildFullPath()
		{
			string pathInside = string.Join(DirectorySeparatorChar.ToString(), _pathElements);
			var fullPath = _pathRoot + pathInside;
			return fullPath;
		}

		/// <summary>
		/// Uses only the last element, so a path with no elements passes null to Path.GetExtension
		/// and gets null back.
		/// </summary>
		public string GetExtension()
		{
			return Path.GetExtension(GetFileName());
		}
	}
}
