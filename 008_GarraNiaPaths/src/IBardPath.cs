/*
 * Base for local and remote paths. It stores the element array, validates and combines elements,
 * and caches the full path string that subclasses build in BuildFullPath. Because FullPath is
 * computed once, on first read, _pathElements has to be final before FullPath or ToString is first
 * used.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarraNia.Paths
{
	[Serializable]
	public abstract class IBardPath
	{
		protected IBardPath()
		{
		}

		protected string[] _pathElements;

		protected abstract string BuildFullPath();

		/// <summary>
		/// Array con todas las secciones del path hasta este nivel
		/// </summary>
		public string[] PathElements => _pathElements;

		/// <summary>
		/// Check if ALL the path elements are valid
		/// </summary>
		/// <param name="elements">string[] with all the path elements</param>
		protected static string[] ValidatePathElements(string[] elements, char[] invalidPathChars)
		{
			// Each element must have no invalid characters and must not be . or .., and only the
			// first or last element may be empty, in which case it is dropped. The array from
			// /a/b/ is ["", a, b, ""] and gives [a, b]. [a, "", b] throws, and a lone empty string
			// gives no elements. Kept strings are interned, and the result is always a new array.
			var filteredPath = new List<string>();
			for (int i = 0; i < elements.Length; i++)
			{
				CheckForInvalidPathChars(elements[i], invalidPathChars);
				if (elements[i] == "." || elements[i] == "..")
				{
					throw new ArgumentException("Path contains relative elements " + string.Join("|", elements));
				}
				if (i < elements.Length - 1 && i != 0 && string.IsNullOrEmpty(elements[i]))
				{
					throw new ArgumentException("Path contains empty elements " + string.Join("|", elements));
				}

				if (!string.IsNullOrEmpty(elements[i]))
				{
					filteredPath.Add(string.Intern(elements[i]));
				}
			}
			return filteredPath.ToArray();
		}

		protected string[] CombineElements(string[] existingElements, string restOfPath, char directorySeparator)
		{
			// StringSplitOptions.None lets empty pieces reach ValidatePathElements, which decides
			// whether they are allowed.
			string[] newElements = restOfPath.Split(new char[] { directorySeparator }, StringSplitOptions.None);

			string[] combinedElements = new string[existingElements.Length + newElements.Length];

			existingElements.CopyTo(combinedElements, 0);
			newElements.CopyTo(combinedElements, existingElements.Length);
			return combinedElements;
		}

		private static void CheckForInvalidPathChars(string remoteFileSystemElement, char[] InvalidPathChars)
		{
			if (remoteFileSystemElement.IndexOfAny(InvalidPathChars) >= 0)
			{
				throw new ArgumentException("Path contains invalid characters!");
			}
		}

		protected string[] GetParentPathElements()
		{
			// A path with no elements has no parent and gets null. A one-element path gets an
			// empty array, which is the root.
			if (_pathElements.Length < 1)
				return null;
			var parentElements = new string[_pathElements.Length - 1];
			Array.Copy(_pathElements, parentElements, _pathElements.Length - 1);
			return parentElements;
		}

		protected string BuildPath(int amountOfElements, string pathRoot, char directorySeparator)
		{
			// Accepts 0 through Length inclusive, and 0 yields just the root.
			if (amountOfElements < 0 || amountOfElements > _pathElements.Length)
			{
				throw new IndexOutOfRangeException(string.Format("Passed: {0}, PathElements Length: {1}", amountOfElements, _pathElements.Length));
			}
			return pathRoot + string.Join(directorySeparator.ToString(), _pathElements, 0, amountOfElements);
		}

		public string[] Split()
		{
			// Returns a copy, unlike PathElements, which exposes the live array.
			var copy = new string[_pathElements.Length];
			_pathElements.CopyTo(copy, 0);
			return copy;
		}
		public string GetFileName()
		{
			if (_pathElements.Length != 0)
				return _pathElements[_pathElements.Length - 1];
			return null;
		}

		/// <summary>
		/// The entire path, that is every level, in a single string
		/// </summary>
		protected string _fullPathString = null;
		public string FullPath
		{
			get
			{
				// Cached after the first call, so later changes to _pathElements are not
				// reflected.
				if (_fullPathString == null)
				{
					_fullPathString = BuildFullPath();
				}
				return _fullPathString;
			}
		}

		/// <summary>
		/// Override this if this path has additional information on service port
		/// </summary>
		public virtual int? Port { get { return null; } set { } }
	}
}
