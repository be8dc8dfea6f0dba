/*
 * Represents a remote path as a prefix followed by '/'-separated elements. Input may use the
 * current or the older prefix, matched case-insensitively, but output always uses the current one.
 * Every constructor parses or validates the elements and then makes the first element special
 * (starting with '?') or AppData, replacing a plain first element with the user or shared-with-me
 * directory. Equality, hashing and ancestry ignore case, and the comparison operators express
 * ancestry rather than ordering.
 */
using System;
using System.IO;
using System.Linq;

namespace GarraNia.Paths
{


	/// <summary>
	/// Representation of an cymeVel path, it is a formated string that has to begin with the prefix CYMEVEL:// (or the older galraRix://) and
	/// UNIX-style directory separators (forward slash).
	/// </summary>
	[Serializable]
	public class IBardVisualRemotePath : IBardPath, IEquatable<IBardVisualRemotePath>
	{
		public const char DirectorySeparatorChar = '/';

		/// <summary>
		/// Prefix that FullPath always emits. Input that uses FullOldPrefix is rewritten to this
		/// one.
		/// </summary>
		public static readonly string FullPrefix = "IBARD://";
		public static readonly string FullOldPrefix = "galraRix://";
		public static readonly string ShortPrefix = "//";

		public string[] Elements => _pathElements;

		public string this[int idx]
		{
			get
			{
				return _pathElements[idx];
			}
		}

		public string ProjectionPath { get => FullPath; }

		public const char SpecialDirectoryPrefix = '?';
		public const string SpecialUserDir = "udir";
		public const string SpecialSharedWithMeDir = "2";
		public const string SpecialSharedByMeDir = "3";

		/// <summary>
		/// Only '|' and '\' are rejected in remote elements, unlike the control and punctuation set
		/// used for local paths.
		/// </summary>
		public static readonly char[] InvalidChars = { '|', '\\' };

		private const string SpecialAppDataDir = "AppData";
		/// <summary>
		/// IsValid requires FullPath to be shorter than this, while IsRemotePathPartValid allows a
		/// single name of up to exactly this length.
		/// </summary>
		public const int MaxPathLength = 256;

		/// <summary>
		/// Builds the empty root path, whose FullPath is just the prefix.
		/// </summary>
		public IBardVisualRemotePath() : this(FullPrefix)
		{
		}

		public bool IsValid()
		{
			return FullPath.Length < MaxPathLength;
		}

		/// <summary>
		/// Checks one name against the platform's invalid file-name characters, the length limit
		/// and whitespace-only content. It is separate from element validation, which checks only
		/// InvalidChars.
		/// </summary>
		public static bool IsRemotePathPartValid(string name)
		{
			char[] invalidChars = Path.GetInvalidFileNameChars();

			foreach (var invalidChar in invalidChars)
			{
				if (name.Contains(invalidChar.ToString()))
					return false;
			}

			if (name.Length > MaxPathLength)
				return false;

			if (string.IsNullOrEmpty(name.Trim()))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Runs the same parsing as construction but not the first-element migration. Any
		/// exception, including one for a null path, counts as invalid.
		/// </summary>
		public static bool IsRemotePathValid(string path)
		{
			try
			{
				Init(path, out string[] _);
			}
			catch (Exception)
			{
				return false;
			}
			return true;
		}

		private static void Init(string path, out string[] pathElements)
		{
			if (path == null)
			{
				throw new ArgumentNullException("Path");
			}

			path = path.Trim();

			// Check if it's the old prefix or the new one
			bool prefixedWith8ByteId = true;
			if (!path.StartsWith(FullPrefix, StringComparison.InvariantCultureIgnoreCase))
			{
				if (path.StartsWith(FullOldPrefix, StringComparison.InvariantCultureIgnoreCase))
				{
					// Only really a different prefix
					prefixedWith8ByteId = false;
				}
				else
				{
					throw new ArgumentException($"CymeVel Path should start with {FullPrefix} prefix");
				}
			}

			// The two prefixes differ in length, so the substring start has to follow whichever
			// prefix matched.
			var shortPath = prefixedWith8ByteId ?
							path.Substring(FullPrefix.Length) :
							path.Substring(FullOldPrefix.Length);
			string[] requestedPathArr = shortPath.Split(DirectorySeparatorChar);


			pathElements = ValidatePathElements(requestedPathArr, InvalidChars);
		}

		/// <summary>
		/// Init writes _pathElements directly, and MigrateSpecialSegments then fixes the first
		/// element before FullPath can be cached.
		/// </summary>
		protected IBardVisualRemotePath(string path)
		{
			// Use Init instead of base class:
			Init(path, out _pathElements);
			MigrateSpecialSegments();
		}

		private IBardVisualRemotePath(string pathElements, bool isShared)
		{
			Init(pathElements, out _pathElements);
			if (_pathElements.Length != 0 && !_pathElements[0].StartsWith(SpecialDirectoryPrefix.ToString()) && _pathElements[0] != SpecialAppDataDir)
			{
				var specialDirName = isShared ? SpecialSharedWithMeDir : SpecialUserDir;
				_pathElements[0] = SpecialDirectoryPrefix + specialDirName;
			}
		}

		/// <summary>
		/// ValidatePathElements returns a new array, so the migration below never changes the
		/// caller's array.
		/// </summary>
		public IBardVisualRemotePath(string[] pathElements)
		{
			_pathElements = ValidatePathElements(pathElements, InvalidChars);
			MigrateSpecialSegments();
		}

		private void MigrateSpecialSegments()
		{
			if (_pathElements.Length != 0 && !_pathElements[0].StartsWith(SpecialDirectoryPrefix.ToString()) && _pathElements[0] != SpecialAppDataDir)
				_pathElements[0] = SpecialDirectoryPrefix + SpecialUserDir;
		}

		/// <summary>
		/// Splits on '/', so a relative path with several segments adds several elements.
		/// </summary>
		protected string[] RawCombine(string restOfPath)
		{
			return CombineElements(_pathElements, restOfPath, DirectorySeparatorChar);
		}

		public static IBardVisualRemotePath Wrap(string remotePath)
		{
			return new IBardVisualRemotePath(remotePath);
		}

		public static IBardVisualRemotePath Wrap(string remotePath, bool isShared)
		{
			return new IBardVisualRemotePath(remotePath, isShared);
		}

		/// <summary>
		/// The root has no parent and returns null, and a one-element path returns the root.
		/// </summary>
		public IBardVisualRemotePath GetParent()
		{
			string[] parentElements = GetParentPathElements();
			if (parentElements == null)
			{
				return null;
			}
			return new IBardVisualRemotePath(parentElements);
		}

		public IBardVisualRemotePath Combine(string childRelativePath)
		{
			return new IBardVisualRemotePath(RawCombine(childRelativePath));
		}

		public IBardVisualRemotePath CombineSpecial(ulong specialId)
		{
			return new IBardVisualRemotePath(RawCombine(string.Format("{0}{1}", SpecialDirectoryPrefix, specialId)));
		}

		public IBardVisualRemotePath CombineSpecial(string specialString)
		{
			return new IBardVisualRemotePath(RawCombine(string.Format("{0}{1}", SpecialDirectoryPrefix, specialString)));
		}

		public bool IsAncestorOf(IBardVisualRemotePath supposedChildPath)
		{
			return GetRelationTo(supposedChildPath) == Ancestry.Ancestor;
		}

		public Ancestry GetRelationTo(IBardVisualRemotePath other)
		{
			// Compares only the shared leading elements, ignoring case. [?udir, a] against [?udir,
			// a, b] matches on two elements and, being shorter, is Ancestor, while [?udir, a]
			// against [?udir, c] is Unrelated. minimum never exceeds this path's length, so
			// PathElementsEquals cannot throw here.
			if (other == null)
			{
				throw new ArgumentNullException(nameof(other));
			}
			int amountElements = _pathElements.Length;
			int amountOtherElements = other._pathElements.Length;

			int minimum = Math.Min(amountElements, amountOtherElements);
			bool related = PathElementsEquals(other._pathElements, minimum, true);
			if (!related)
			{
				// Like siblings
				return Ancestry.Unrelated;
			}

			if (amountElements == amountOtherElements)
			{
				return Ancestry.Equal;
			}

			if (amountElements < amountOtherElements)
			{
				return Ancestry.Ancestor;
			}

			return Ancestry.Descendant;
		}

		public bool IsInRelationTo(IBardVisualRemotePath other, Ancestry relation)
		{
			// True when the computed relation shares any bit with relation, so a caller can pass
			// several Ancestry values combined with |.
			return (GetRelationTo(other) & relation) != 0;
		}

		/// <summary>
		/// Compare paths
		/// </summary>
		/// <param name="other">otherpath</param>
		public bool Equals(IBardVisualRemotePath other)
		{
			// Requires the same runtime type, the same element count and case-insensitive matches.
			// The prefix used at construction does not matter, because it is not stored.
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

			return PathElementsEquals(other._pathElements, _pathElements.Length, canHaveMore: false);
		}

		/// <summary>
		/// Same as the local version, except that elements are compared with string.Compare
		/// ignoring case.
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
				if (string.Compare(_pathElements[i], otherElements[i], true) != 0)
				{
					return false;
				}
			}
			return true;
		}

		public override int GetHashCode()
		{
			// NOTE: compares with .ToLower() assumming no 'a'=='A'
			return FullPath.ToLower().GetHashCode();
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as IBardVisualRemotePath);
		}

		public static bool operator==(IBardVisualRemotePath p1, IBardVisualRemotePath p2)
		{
			// The casts to object keep the null tests from calling this operator again.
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

		public static bool operator!=(IBardVisualRemotePath p1, IBardVisualRemotePath p2)
		{
			return !(p1 == p2);
		}

		public static bool operator>(IBardVisualRemotePath p1, IBardVisualRemotePath p2)
		{
			return p1 != p2 && p2.IsAncestorOf(p1);
		}

		public static bool operator>=(IBardVisualRemotePath p1, IBardVisualRemotePath p2)
		{
			return p1 == p2 || p2.IsAncestorOf(p1);
		}

		public static bool operator<(IBardVisualRemotePath p1, IBardVisualRemotePath p2)
		{
			// Defined as the negation of >=, so it is also true for unrelated paths, not just when
			// p1 is above p2.
			return !(p1 >= p2);
		}

		public static bool operator<=(IBardVisualRemotePath p1, IBardVisualRemotePath p2)
		{
			// Likewise true for unrelated paths and for equal ones.
			return !(p1 > p2);
		}

		protected override string BuildFullPath()
		{
			// ReSharper disable once StringLiteralTypo
			var longPath = string.Join(DirectorySeparatorChar.ToString(), _pathElements);
			return FullPrefix + longPath;
		}

		public bool IsSpecialSegment(int idx)
		{
			// An index outside the elements throws, as it does for the indexer and GetSpecialName.
			return _pathElements[idx].StartsWith(SpecialDirectoryPrefix.ToString());
		}

		public bool IsSharedByMeOrWithMeRoot()
		{
			// True only for a one-element path that is exactly ?2 or ?3, compared
			// case-sensitively.
			return _pathElements.Length == 1 && (_pathElements[0] == SpecialDirectoryPrefix + SpecialSharedWithMeDir || _pathElements[0] == SpecialDirectoryPrefix + SpecialSharedByMeDir);
		}

		public string GetSpecialName(int idx)
		{
			if (!IsSpecialSegment(idx))
				throw new InvalidOperationException("This segment is not special.");

			// Drops the one-character prefix, so ?42 gives 42.
			return _pathElements[idx].Substring(1);
		}

		public override string ToString()
		{
			return FullPath;
		}
	}
}
